/*
 * Logger that ignores plain and key/value messages and keeps exceptions. Each exception goes to
 * Unity's error log and is appended to a list stored under "Exceptions" in the file database.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Interfaces;
using Assets.Scripts.Data;

namespace Assets.Scripts.Controllers
{
  public class ClientLogger : ILogger
  {
    public ClientLogger()
    {
      // The constructor installs a new FileDataBase on Service, then sends any stored exceptions
      // through the emitter and removes the field, so exceptions saved before are sent once.
      Service.Instance.DataBase = new FileDataBase();

      CheckUnSended();
    }

    public void Log(string key, string value)
    {
    }

    public void Log(string value)
    {
    }

    public void LogException(string exception)
    {
      Debug.LogError(exception);

      var e = Service.Instance.DataBase.GetField<List<string>>("Exceptions");
      // When nothing is stored yet, a new list is started, so the first exception creates the
      // field.
      if (e == null)
        e = new List<string>();
      e.Add(exception);
      Service.Instance.DataBase.SaveField("Exceptions", e);
    }

    private void CheckUnSended()
    {
      if (Service.Instance.DataBase.HaveField("Exceptions"))
      {
        var e = Service.Instance.DataBase.GetField<List<string>>("Exceptions");
        if (e != null)
        {
          GameState.Instance.Emiter.SendExceptions(e);
          Service.Instance.DataBase.RemoveField("Exceptions");
        }
      }
    }
  }
}
