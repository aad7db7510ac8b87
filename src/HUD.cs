/*
 * Draws the player's health and ammo counters and flashes them when they change. Update rewrites
 * the texts every frame and fades each color back toward its resting value. FixedUpdate compares
 * health with the previous physics-step sample and shows the loss or gain in the damage or heal
 * text. The colors read in Start serve both as resting colors and as flash colors.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HUD : MonoBehaviour
{
    public TextMeshProUGUI health;
    public TextMeshProUGUI stash;
    public TextMeshProUGUI clipSize;
    public TextMeshProUGUI damage;
    public TextMeshProUGUI heal;

    public Vitals vitals;
    public Weapon weapon;

    private Color initialColor;
    private Color initialDamageColor;
    private Color initialHealColor;
    private float lastHealth;
    private Color transparent = new Color(0f, 0f, 0f, 0f);

    // Start is called before the first frame update
    void Start()
    {
        initialColor = stash.color;
        initialDamageColor = damage.color;
        initialHealColor = heal.color;
    }

    // Update is called once per frame
    void Update()
    {
        int displayedHealth = (int) vitals.currentHealth;
        health.text = displayedHealth.ToString();
        // Counts under 10 get a leading zero, so 7 shows as 07.
        stash.text = weapon.data.clipStash<10 ? "0"+weapon.data.clipStash : weapon.data.clipStash.ToString();
        clipSize.text = weapon.data.clipSize<10 ? "0"+weapon.data.clipSize : weapon.data.clipSize.ToString();
        // Holding fire with an empty clip flashes the stash in the damage color; with rounds left
        // it dims to translucent white.
        if(weapon.data.canFire && Input.GetKey(KeyCode.Mouse0) && weapon.data.clipStash == 0){
            stash.color = initialDamageColor;
        }else if (weapon.data.canFire && Input.GetKey(KeyCode.Mouse0) && weapon.data.clipStash > 0){
            stash.color = new Color(1, 1, 1, 0.3f);
        }
        // step is twice the frame time, so at 60 fps each frame moves the colors about 3 percent
        // of the way back.
        float step = Time.deltaTime * 2;
        stash.color = Color.Lerp(stash.color, initialColor, step);
        health.color = Color.Lerp(health.color, initialColor, step);
        damage.color = Color.Lerp(damage.color, transparent, step);
        heal.color = Color.Lerp(heal.color, transparent, step);
    }

    void FixedUpdate()
    {
        if(vitals.currentHealth < lastHealth){
            health.color = initialDamageColor;
            damage.color = initialDamageColor;
            float difference = lastHealth - vitals.currentHealth;
            // Casting to int truncates, so a loss of 12.7 shows as -12.
            damage.text = "-" + ((int) difference).ToString();
        }

        if(vitals.currentHealth > lastHealth){
            health.color = initialHealColor;
            heal.color = initialHealColor;
            float difference = vitals.currentHealth - lastHealth;
            heal.text = "+" + ((int) difference).ToString();
        }
        lastHealth = vitals.currentHealth;

    }
}
