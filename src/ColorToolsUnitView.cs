/*
 * Shows the idle frame of the selected unit in one of six facing directions, with a mask renderer
 * recolored from the head, body and hand hex values. SetUnit loads the sprites and reapplies the
 * colors. The direction methods change the index and call SetUnit again for the current unit.
 */
using System.Linq;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Scripts.Tools;
using UnityEngine;

public class ColorToolsUnitView : MonoBehaviour
{
    public static ColorToolsUnitView Instance { get; private set; }
    public SpriteRenderer UnitSprite;
    public SpriteMaskedRenderer MaskColorRender;

    private string _unitCode;
    /// <summary>
    /// Sprite names start with the direction digit; the starting index is 2.
    /// </summary>
    private string[] Directions = { "0", "1", "2", "3", "4", "5" };
    private int _currentDirection = 2;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// A null argument keeps the current unit, so the direction methods can reload it without
    /// passing the code.
    /// </summary>
    public void SetUnit(string unitCode = null)
    {
        if (unitCode != null)
            _unitCode = unitCode;

        // All sprites in the idle and idlem folders are loaded, and the frame is picked by name.
        // Direction 2 gives '2idl00' and mask '2idl00m'. A missing frame leaves null.
        var sprites = Resources.LoadAll<Sprite>("Texture/Units/" + _unitCode + "/idle");
        var maskSprites = Resources.LoadAll<Sprite>("Texture/Units/" + _unitCode + "/idlem");
        UnitSprite.sprite = sprites.FirstOrDefault(x => x.name == Directions[_currentDirection] + "idl00");
        MaskColorRender.MaskSprite = maskSprites.FirstOrDefault(x => x.name == Directions[_currentDirection] + "idl00m");

        MaskColorRender.InitColors();
    }

    public void SetColor(ColorTools.ColorTarget target, string colorHex)
    {
        // Each part maps to a mask channel: Head to Color2, Body to Color1, Hand to Color3.
        switch (target)
        {
            case ColorTools.ColorTarget.Head:
                MaskColorRender.Color2 = Helper.Parse(colorHex);
                break;
            case ColorTools.ColorTarget.Body:
                MaskColorRender.Color1 = Helper.Parse(colorHex);
                break;
            case ColorTools.ColorTarget.Hand:
                MaskColorRender.Color3 = Helper.Parse(colorHex);
                break;
        }
        MaskColorRender.InitColors();
    }

    public void NextDirection()
    {
        // Before any unit is set there is no folder to load from, so the call is skipped.
        if (_unitCode == null)
            return;

        // Wraps around: after 5 comes 0.
        _currentDirection = _currentDirection < Directions.Length - 1 ? _currentDirection + 1 : 0;
        SetUnit();
    }

    public void PrevDirection()
    {
        if (_unitCode == null)
            return;

        // Wraps around: before 0 comes 5.
        _currentDirection = _currentDirection > 0 ? _currentDirection - 1 : Directions.Length - 1;
        SetUnit();
    }
}
