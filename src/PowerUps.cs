/*
 * Handles the player touching a power-up pickup. While Bird.BOOST_ID is above 0, the touch is
 * ignored and the pickup stays visible. Otherwise, if the upgrade named by the object's tag is
 * active, the matching GameControl power-up is switched on, and the pickup is hidden either way.
 */
using UnityEngine;

using Random = UnityEngine.Random;

public class PowerUps : Items
{
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            if (Bird.BOOST_ID > 0)
                return;

            if (gameObject.tag == "ENLARGE" && PlayerData.IsUpgradeActive("ENLARGE"))
            {
                GameControl.instance.SetPowerUp(GameControl.PowerUp.ENLARGE, false);
            }

            if (gameObject.tag == "GHOST" && PlayerData.IsUpgradeActive("GHOST"))
            {
                GameControl.instance.SetPowerUp(GameControl.PowerUp.GHOST, false);
            }

            if (gameObject.tag == "SHRINK" && PlayerData.IsUpgradeActive("SHRINK"))
            {
                GameControl.instance.SetPowerUp(GameControl.PowerUp.SHRINK, false);
            }
            gameObject.SetActive(false);

        }
    }
}
