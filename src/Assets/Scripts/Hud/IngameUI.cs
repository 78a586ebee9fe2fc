/*
 * Drives the in-game HUD every frame: it shows or hides buttons, bars and texts according to the
 * current level's HouseInside flags, fills the energy and XP bars from the save data, and plays
 * particles, sounds and bar animations when Game's pending flags are set, clearing those flags.
 * Two particle systems are created once in Start and re-placed relative to the main camera each
 * frame. lastLevel keeps the level from the previous processed frame so that a level-up can be
 * detected.
 */
using System.Collections;
using UnityEngine;

public class IngameUI : MonoBehaviour
{
    /// <summary>
    /// The large start value makes levelFromXp &gt; lastLevel false until the first full update has
    /// stored the real level, so no level-up fires right after loading.
    /// </summary>
    private int lastLevel = 999999;
    public UIElement roundButtons;
    public UIButton backToFarmButton;
    public UIProgressBar energyBar;
    public UIProgressBar xpBar;
    public UITextField txtLevel;
    public UIButton hackCloseButton;
    public ParticleSystem energyParticlePrefab;
    public ParticleSystem xpParticlePrefab;
    public GUITexture horseTypeIcon;
    public UIElement moneyDisplay;
    public UITextField txtMoney;
    public AniOverlay xpBarAni;
    public AniOverlay energyBarAni;
    public GUITexture xpIcon;
    private ParticleSystem energyParticle;
    private ParticleSystem xpParticle;

    protected void Start()
    {
        this.energyParticle = this.SetupParticle(this.energyParticlePrefab);
        this.xpParticle = this.SetupParticle(this.xpParticlePrefab);
    }

    private ParticleSystem SetupParticle(ParticleSystem _prefab)
    {
        ParticleSystem particleSystem = (ParticleSystem) Object.Instantiate(_prefab);
        // Stopped right away so the system only emits through the explicit Emit calls in Update.
        particleSystem.Stop();
        this.KeepParticleAtCamera(particleSystem, _prefab);
        return particleSystem;
    }

    /// <summary>
    /// The prefab's world position is used as an offset local to the camera; reparenting afterwards
    /// keeps that world pose, so the particle sits in front of the camera without staying its
    /// child. Update calls this every frame so it follows camera movement.
    /// </summary>
    private void KeepParticleAtCamera(ParticleSystem _p, ParticleSystem _prefab)
    {
        if (_p == null || Camera.main == null)
            return;
        _p.transform.parent = Camera.main.transform;
        _p.transform.localPosition = _prefab.transform.position;
        _p.transform.localRotation = _prefab.transform.localRotation;
        _p.transform.parent = this.transform.parent;
    }

    public void Update()
    {
        if (Game.level == null)
            return;
        HouseInside houseInside = Game.level.GetComponent<HouseInside>();
        bool isRidingHall = houseInside != null && houseInside is RidingHall;
        Utils.SetActiveRecursively(this.hackCloseButton.gameObject, isRidingHall);
        this.KeepParticleAtCamera(this.energyParticle, this.energyParticlePrefab);
        this.KeepParticleAtCamera(this.xpParticle, this.xpParticlePrefab);
        // Outside a house the farm button is hidden and the round buttons are shown, while the
        // bars keep whatever visibility they had.
        if (houseInside == null)
        {
            this.backToFarmButton.gameObject.SetActive(false);
            Utils.SetActiveRecursively(this.roundButtons.gameObject, true);
        }
        else
        {
            this.backToFarmButton.gameObject.SetActive(houseInside.showBackToFarmButton);
            Utils.SetActiveRecursively(this.roundButtons.gameObject, houseInside.showMainMenuButton);
            bool visible = houseInside.showProgressBars;
            // In the riding hall the bars are forced visible while the challenge results or
            // challenge overview popup is open, even if the hall hides them otherwise.
            if (houseInside is RidingHall)
            {
                Popup popup = Game.GetMenuController().GetPopup();
                if (popup != null && (popup.type == PopupType.ChallengeResults || popup.type == PopupType.ChallengeOverview))
                    visible = true;
            }
            Utils.SetActiveRecursively(this.energyBar.gameObject, visible);
            Utils.SetActiveRecursively(this.xpBar.gameObject, visible);
            Utils.SetActiveRecursively(this.moneyDisplay.gameObject, visible);
            this.txtLevel.gameObject.SetActive(visible);
            this.txtMoney.gameObject.SetActive(visible);
            // Hidden bars skip the value updates, the particle handling and the lastLevel update
            // for this frame.
            if (!visible)
                return;
        }
        SaveData saveData = Game.GetSaveData();
        float energy = HorseManager.GetHorse().energy;
        int xp = saveData.GetXp();
        int levelFromXp = XP.GetLevelFromXp(xp);
        int levelStartXp = XP.GetXpForLevel(levelFromXp);
        int nextLevelXp = XP.GetXpForLevel(levelFromXp + 1);
        this.energyBar.fill = energy / Horse.MAX_ENERGY;
        // Progress within the current level: with xp 150, level start 100 and next level 200, fill
        // is (150-100)/(200-100) = 0.5.
        this.xpBar.fill = (float) (xp - levelStartXp) / (nextLevelXp - levelStartXp);
        this.txtLevel.SetText(levelFromXp.ToString());
        this.txtMoney.SetText(saveData.GetMoney().ToString());
        this.horseTypeIcon.texture = HorseManager.GetHorsePrefabForSlot(HorseManager.GetHorse().slot).iconTexture;
        // The pending particle flags are only handled inside a house; outside they stay set until
        // a frame inside a house processes them.
        if (houseInside == null)
            return;
        if (Game.pendingEnergyParticle)
        {
            this.energyParticle.Emit(1);
            Game.pendingEnergyParticle = false;
            SoundPlayer.Instance.Play(SoundPlayer.ESound.BONUS_ICON);
            // The bar animation grows from zero width to the current fill.
            this.energyBarAni.startScale = new Vector2(0.0f, 1f);
            this.energyBarAni.endScale = new Vector2(this.energyBar.fill, 1f);
            this.energyBarAni.PlayAni();
        }
        if (Game.pendingXPParticle)
        {
            this.xpParticle.Emit(1);
            Game.pendingXPParticle = false;
            SoundPlayer.Instance.Play(SoundPlayer.ESound.BONUS_ICON_2);
            this.xpBarAni.startScale = new Vector2(0.0f, 1f);
            this.xpBarAni.endScale = new Vector2(this.xpBar.fill, 1f);
            this.xpBarAni.PlayAni();
            // A level above the one seen last frame counts as a level-up and adds the blink, sound
            // and ten extra particles.
            if (levelFromXp > this.lastLevel)
            {
                this.StartCoroutine(this.BlinkLevelIcon());
                SoundPlayer.Instance.Play(SoundPlayer.ESound.LEVEL_UP);
                this.xpParticle.Emit(10);
            }
        }
        this.lastLevel = levelFromXp;
    }

    private IEnumerator BlinkLevelIcon()
    {
        this.xpIcon.enabled = false;
        // Starting hidden, 13 toggles at 0.25 s each take about 3.25 s; the icon is forced visible
        // at the end whatever the last toggle left.
        for (int index = 0; index < 13; ++index)
        {
            this.xpIcon.enabled = !this.xpIcon.enabled;
            yield return new WaitForSeconds(0.25f);
        }
        this.xpIcon.enabled = true;
    }

    private void OnDisable()
    {
        // Stopping the coroutines can interrupt a blink while the icon is hidden, so it is
        // switched back on here.
        this.StopAllCoroutines();
        this.xpIcon.enabled = true;
    }
}
