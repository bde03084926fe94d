/*
 * Single-player health. DoDamage lowers hp, clamped at zero, updates the HP text and calls
 * EndGame(false) on the hit that reaches zero. Update keeps the text current and fades the hit
 * marker's alpha toward zero at one unit per second.
 */
using UnityEngine;
using UnityEngine.UI;

public class SinglePlayerDamage : MonoBehaviour
{
    public int hp = 100;
    public float fadeValue;
    public Image hitMarker;

    public void DoDamage(int damage)
    {
        // With 5 hp, a 10-damage hit leaves 0 and ends the game. Later hits return here, so
        // EndGame runs once.
        if (hp <= 0)
            return;
        hp -= damage;
        if (hp < 0)
            hp = 0;
        SinglePlayerGameManager.Instance.hpText.text = hp.ToString();
        if (hp == 0)
            SinglePlayerGameManager.Instance.EndGame(false);
    }

    void Update()
    {
        // Also shows hp bought at the buy menu.
        SinglePlayerGameManager.Instance.hpText.text = hp.ToString();
        fadeValue = Mathf.MoveTowards(fadeValue, 0, Time.deltaTime);
        hitMarker.color = new Color(1, 1, 1, fadeValue);
    }
}
