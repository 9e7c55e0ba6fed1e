using UnityEngine;

/// <summary>
/// Класс отвечает за обработку событий нажатия кнопки "Upgrade" магазина улуч-ий
/// </summary>
public class UpgradeStoreButton : AbstractButton
{

	[SerializeField]
	tk2dSprite _sprite;
	[SerializeField]
	tk2dTextMesh _label;

    const string ActiveButtonSpriteName = "UpgradeStoreButton";
    const string UnactiveButtonSpriteName = "UpgradeStoreButtonUnactive";
    // Показывает в своём "лэйбле" цену улучшения; если цена равна -1, показывает "max" и отключает кнопку
    public void Refresh(int price)
    {
        if (price != -1)
        {

                // Affordability changes only the sprite. The collider stays on, so a click without
                // enough coins still reaches the handler.
                if (GlobalValues.CoinCounter >= price)
                {
                    _sprite.SetSprite(ActiveButtonSpriteName);
                }
                else
                {
                    _sprite.SetSprite(UnactiveButtonSpriteName);
                }
            

            _label.text = price.ToString();
        }
        else
        {
            _sprite.SetSprite(ActiveButtonSpriteName);
            // At max level the collider is turned off, and nothing here turns it back on.
            GetComponent<Collider>().enabled = false;
            _label.text = "max";

        }
    }

    
}
