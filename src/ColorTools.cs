/*
 * Holds the shared state of the color tool. When the socket delivers a GetStaticData event, it
 * deserializes the config, builds the unit and paint lists, and shows the first unit. SavePaint,
 * UpdatePaint and DeletePaint each emit a socket message and change the local Paints dictionary at
 * once, without waiting for a reply. The panels reach this class and each other through static
 * Instance properties set in Awake.
 */
using System.Text.RegularExpressions;
using Assets.Logic.JSONObject;
using Assets.Logic.LogicBushido.Data;
using Newtonsoft.Json.Serialization;
using Assets.Scripts.Tools;
using Assets.SocketIO.Scripts.SocketIO;

using System.Linq;
using UnityEngine;
using UnityEngine.UI;

using JsonConvert = Newtonsoft.Json.JsonConvert;

public class ColorTools : MonoBehaviour
{
    public enum ColorTarget
    {
        Head,
        Body,
        Hand,
    }

    public SocketIOComponent Socket;
    public ConfigData StaticData;

    private string _headColor;
    private string _bodyColor;
    private string _handColor;

    public InputField HeadInputField;
    public InputField BodyInputField;
    public InputField HandInputField;

    /// <summary>
    /// Paint names must be ASCII letters only: 'crimson' passes, 'dark red' fails.
    /// </summary>
    public Regex ColorNameRegex = new Regex("^[a-zA-Z]+$");
    /// <summary>
    /// Matches 3 to 6 lowercase hex digits. Callers also require at least six characters, so in
    /// practice exactly six, such as 'ff8800'.
    /// </summary>
    public Regex ColorRegex = new Regex("^[0-9a-f]{3,6}$");

    public static ColorTools Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        Socket.On("GetStaticData", OnGetStaticData);
    }

    public void OnGetStaticData(SocketIOEvent e)
    {
        Debug.Log("Get static data!");
        // The config is read from StaticData.Data in the payload. It is assigned before the list
        // Init calls because they read StaticData.
        StaticData = JsonConvert.DeserializeObject<ConfigData>(e.data.GetField("StaticData").GetField("Data").ToString());
        ColorToolsUnitList.Instance.Init();
        ColorToolsPaintList.Instance.Init();
        ColorToolsUnitView.Instance.SetUnit(StaticData.Units.First().Key);
    }

    /// <summary>
    /// Stores the hex for the chosen part and repaints the preview right away.
    /// </summary>
    public void SetColor(ColorTarget target, string colorHex)
    {
        switch (target)
        {
            case ColorTarget.Head:
                _headColor = colorHex;
                break;
            case ColorTarget.Body:
                _bodyColor = colorHex;
                break;
            case ColorTarget.Hand:
                _handColor = colorHex;
                break;
        }

        ColorToolsUnitView.Instance.SetColor(target, colorHex);
    }

    public void SavePaint(string name, string hex)
    {
        if (StaticData.Paints.ContainsKey(name))
        {
            UpdatePaint(name, hex);
            return;
        }

        var json = new JSONObject();
        json.AddField("Name", name);
        json.AddField("Hex", hex);
        Socket.Emit("SavePaint", json);
        // An existing name is saved as an update above, so Add only sees new names.
        StaticData.Paints.Add(name, new PaintData {HexColor = hex});
        ColorToolsPaintList.Instance.AddCard(name);
    }

    /// <summary>
    /// The card destroys itself in ColorToolsColorCard.OnDeleteClick. Here only the server and the
    /// local dictionary are updated.
    /// </summary>
    public void DeletePaint(string name)
    {
        var json = new JSONObject();
        json.AddField("Name", name);
        Socket.Emit("DeletePaint", json);
        StaticData.Paints.Remove(name);
    }

    /// <summary>
    /// Unknown names are ignored; new paints go through SavePaint. The same SavePaint message is
    /// emitted as for a new paint, and the existing card is redrawn with the new hex.
    /// </summary>
    public void UpdatePaint(string name, string hex)
    {
        if (!StaticData.Paints.ContainsKey(name))
            return;

        var json = new JSONObject();
        json.AddField("Name", name);
        json.AddField("Hex", hex);
        Socket.Emit("SavePaint", json);
        StaticData.Paints[name].HexColor = hex;
        ColorToolsPaintList.Instance.UpdateCard(name);
    }
}
