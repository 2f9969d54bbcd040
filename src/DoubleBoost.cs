/*
 * Trigger zone that starts a timed boost charge when a ShitSonicController enters it: it swaps in
 * the boost music, locks the player's movement and shows the charge sprites and particles. While
 * charging, Update widens the camera's field of view toward ChargeFOV. After ChargeDuration
 * seconds it releases the player into Boosting, plays the launch sound, hides the sprites and
 * eases the view back toward baseFOV. The active flag keeps the zone from firing a second time.
 */
using Cinemachine;
using UnityEngine;

public class DoubleBoost : MonoBehaviour
{
    ShitSonicController player;
    [SerializeField] private CinemachineVirtualCamera cam; 
    [SerializeField] private AudioSource music;
    [SerializeField] private AudioClip BoostMusic;
    AudioSource spinSound;
    [SerializeField] float ChargeDuration;
    [SerializeField] float ChargeFOV;
    [SerializeField] float FOVChangeSpeed;
    [SerializeField] private ParticleSystem ChargeParticles;
    [SerializeField] private GameObject sprites;
    [SerializeField] private AudioClip BoostLaunch;
    /// <summary>
    /// Starting and resting field of view; FOV begins here and is written to the camera every frame
    /// once the zone is active.
    /// </summary>
    float baseFOV = 60f;
    float FOV;
    bool charging;
    bool active;
    float timer;

    // Start is called before the first frame update
    void Start()
    {
        spinSound = GetComponent<AudioSource>();
        FOV = baseFOV;
    }

    // Update is called once per frame
    void Update()
    {
       if (charging)
        {
            // Exponential ease: with FOVChangeSpeed 5 at 60 fps, each frame moves about 8% of the
            // remaining distance to ChargeFOV.
            FOV = Mathf.Lerp(FOV, ChargeFOV,FOVChangeSpeed*Time.deltaTime);

            timer += Time.deltaTime;

            if (Input.GetKeyDown("space"))
            {
                spinSound.Play();
            }

            if (timer >= ChargeDuration)
            {
                player.LockMovement = false;
                player.BoostCharge = false;
                player.Boosting = true;
                spinSound.PlayOneShot(BoostLaunch);
                sprites.SetActive(false);
                charging = false;
            }
        }
       if (active && !charging)
        {
            FOV = Mathf.Lerp(FOV, baseFOV, FOVChangeSpeed * Time.deltaTime);
            if (player.LockMovement)
            {
                ChargeParticles.Stop();
            }
        }
       if (active)
        {
            cam.m_Lens.FieldOfView = FOV;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!active && collision.TryGetComponent<ShitSonicController>(out player))
        {
            music.Stop();
            music.clip = BoostMusic;
            music.Play();
            player.LockMovement = true;
            player.BoostCharge = true;
            ChargeParticles.Play();
            sprites.SetActive(true);
            active = true;
            charging = true;
        }
    }
}
