/*
 * Initializes Unity Gaming Services at startup for the environment named in the inspector field,
 * which defaults to production. Any initialization failure is logged instead of being thrown.
 */
using Unity.Services.Core;
using Unity.Services.Core.Environments;
using UnityEngine;

public class InitializeUGS : MonoBehaviour
{
    public string environment = "production";

    /// <summary>
    /// async void lets Start await without blocking the frame; exceptions must be caught here
    /// because nothing awaits this method.
    /// </summary>
    async void Start()
    {
        try
        {
            var options = new InitializationOptions()
                .SetEnvironmentName(environment);

            await UnityServices.InitializeAsync(options);
        }
        catch (System.Exception e)
        {
            Debug.LogError("An error occurred during initialization: " + e.Message);
        }
    }
}
