/*
 * Shows a floating hex info icon: Init picks the sprite for the given type, then fades it up from
 * 0.3 to full opacity and lifts it 110 units over 0.9 seconds.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers
{
public class HexInfoController : MonoBehaviour
{
    public Sprite BlockDamageIcon;
    public Sprite ClearShotIcon;
    public Sprite NoShotIcon;
    public Sprite CardAlly;
    public Sprite EmoteIcon;
    public Sprite CardEnemy;
    public Sprite CardAll;

    private float _timeToShow = 0.9f;
    public Image Image;

    /// <summary>
    /// A type without a case keeps the current sprite. The target Y is taken from the position at
    /// the time Init runs, so calling it again lifts the icon another 110 units.
    /// </summary>
    public void Init(HexInfoType type)
	{
	    switch (type)
	    {
            case HexInfoType.BlockDamage:
                Image.sprite = BlockDamageIcon;
                break;
            case HexInfoType.ClearShot:
                Image.sprite = ClearShotIcon;
                break;
            case HexInfoType.NoShot:
                Image.sprite = NoShotIcon;
                break;
            case HexInfoType.CardAlly:
                Image.sprite = CardAlly;
                break;
            case HexInfoType.CardEnemy:
                Image.sprite = CardEnemy;
                break;
            case HexInfoType.CardAll:
                Image.sprite = CardAll;
                break;
            case HexInfoType.Emote:
                Image.sprite = EmoteIcon;
                break;
	    }

        Image.DOFade(0.3f, 0);
        Image.DOFade(1f, _timeToShow);
        transform.DOLocalMoveY(transform.localPosition.y + 110, _timeToShow);
	}
}
}
