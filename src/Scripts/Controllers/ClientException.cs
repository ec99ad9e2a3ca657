/*
 * SQLite row for one recorded exception: an auto-incremented key, the exception text and a flag
 * that says whether it was sent.
 */
using Assets.Logic.LogicBushido.Interfaces;
using Assets.Scripts.Data;
using SQLite;

namespace Assets.Scripts.Controllers
{
  public class ClientException
  {
    public ClientException()
    {
    }

    [PrimaryKey, AutoIncrement]
    public int Id { get; set; }

    public string ExceptionString { get; set; }

    public bool Sended { get; set; }
  }
}
