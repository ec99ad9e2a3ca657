/*
 * Logger that writes everything to the Unity console: key/value messages as "key value",
 * exceptions as errors; nothing is stored.
 */
using UnityEngine;
using Assets.Logic.LogicBushido.Interfaces;

namespace Assets.Scripts.Controllers
{
  public class DebugClientLogger : ILogger
  {
    public void Log(string key, string value)
    {
      Debug.Log(key + " " + value);
    }

    public void Log(string value)
    {
      Debug.Log(value);
    }

    public void LogException(string exception)
    {
      Debug.LogError(exception);
    }
  }
}
