/*
 * Shows the save data's money in a HUD text field and owns a shared star particle system found by
 * name in Awake. ShowParticle activates it and emits one particle. Update hides it again once no
 * particles are alive, and disabling the HUD also hides it.
 */
using UnityEngine;

public class HorseShoes : MonoBehaviour
{
  public UITextField starsText;
  public static ParticleSystem particle;

  public void Awake()
  {
    GameObject obj = GameObject.Find("particle_star_xpGain");
    if (obj != null)
    {
      particle = obj.GetComponent<ParticleSystem>();
      particle.gameObject.SetActive(false);
    }
  }

  public void OnDisable()
  {
    if (particle != null)
    {
      particle.gameObject.SetActive(false);
    }
  }

  public void Update()
  {
    if (particle != null && !particle.IsAlive())
    {
      particle.gameObject.SetActive(false);
    }

    if (Game.GetSaveData() != null)
    {
      int money = Game.GetSaveData().GetMoney();
      starsText.SetText(money.ToString());
    }
  }

  /// <summary>
  /// Static, so any code can trigger the effect; it logs an error when no particle was found.
  /// </summary>
  public static void ShowParticle()
  {
    if (particle == null)
    {
      Debug.LogError("no stars particle");
      return;
    }

    particle.gameObject.SetActive(true);
    particle.Emit(1);
  }
}
