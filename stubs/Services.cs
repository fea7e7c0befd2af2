// Stand-in for Unity Gaming Services' core (Unity.Services.Core and .Environments): no services are
// reached. Initialising keeps the environment name and reports the services initialised; an empty
// environment name is refused with an exception.
using System;
using System.Threading.Tasks;

namespace Unity.Services.Core
{
    public enum ServicesInitializationState { Uninitialized, Initializing, Initialized }

    public class InitializationOptions
    {
        internal string environmentName = "production";
    }

    public static class UnityServices
    {
        public static ServicesInitializationState State { get; internal set; }
        /// <summary>The environment the services were initialised with.</summary>
        public static string EnvironmentName { get; internal set; }

        public static Task InitializeAsync(InitializationOptions options)
        {
            if (string.IsNullOrEmpty(options.environmentName))
                throw new ArgumentException("The environment name must not be empty.");
            EnvironmentName = options.environmentName;
            State = ServicesInitializationState.Initialized;
            return Task.CompletedTask;
        }
    }
}

namespace Unity.Services.Core.Environments
{
    public static class EnvironmentsOptionsExtensions
    {
        public static InitializationOptions SetEnvironmentName(this InitializationOptions self, string environmentName)
        {
            self.environmentName = environmentName;
            return self;
        }
    }
}
