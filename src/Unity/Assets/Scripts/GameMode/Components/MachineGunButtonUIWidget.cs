/*
 * Connects a hold-to-fire machine gun control to the player's jet in survival mode. Initialize
 * stores the jet controller and its gun, adds PointerDown and PointerUp entries to the
 * EventTrigger on this object, and subscribes to gun reload and shoot events and to aerobatic
 * start and end. Pressing starts fire when allowed, shows the aim target and calls ChangeCam;
 * releasing undoes each step. An aerobatic start forces the same release. Every frame the magazine
 * image shows remaining shots, and during a reload it switches to a radial fill for the gun's
 * reload time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class MachineGunButtonUIWidget : MonoBehaviour, IGameModeUIWidget
{
     private SurvivalGameMode gameMode;
     private bool isInitialized;
    [SerializeField]
    private EventTrigger MachineGunButton;
    public Image CurrentMag;
    MachineGun machineGun;
    PlayerJetController m_jetController;
    RectTransform rectTransform;
    public bool DontActivateOnStart = false;
    /// <summary>
    /// isPressed tells OnAerobatic whether a release must be forced. canFire is cleared for the
    /// length of an aerobatic.
    /// </summary>
    bool isPressed = false;
    bool isReloading = false;
    public Image Target;
    bool canFire = true;

    public void Initialize(AbstractComponentGameMode gameMode)
    {
        if (gameMode == null || gameMode.GetType() != typeof(SurvivalGameMode))
        {
            Debug.Log("This widget can't been initialized without SurvivalGameMode instance.");
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
            this.gameMode = (SurvivalGameMode)gameMode;
            this.isInitialized = true;

            this.gameMode.OnGameStarted += OnGameStarted;
            this.gameMode.OnGameOver += OnGameOver;

            m_jetController = gameMode.GetPlayerJetController();
            machineGun = m_jetController.machineGun;
            // The trigger is fetched from this same object, so deactivating its gameObject hides
            // the whole widget.
            MachineGunButton = GetComponent<EventTrigger>();
            MachineGunButton.gameObject.SetActive(false);

            if (MachineGunButton != null)
            {
                EventTrigger.Entry entry = new EventTrigger.Entry();
                entry.eventID = EventTriggerType.PointerDown;
                // The callbacks cast the event data to PointerEventData, which the EventSystem
                // supplies for pointer events.
                entry.callback.AddListener((data) => { OnPointerDownDelegate((PointerEventData)data); });
                MachineGunButton.triggers.Add(entry);
                
                entry = new EventTrigger.Entry();
                entry.eventID = EventTriggerType.PointerUp;
                entry.callback.AddListener((data) => { OnPointerUpDelegate((PointerEventData)data); });
                MachineGunButton.triggers.Add(entry);
            }
            
            gameObject.SetActive(false);
            // Gun and aerobatic events are subscribed after hiding, so they stay attached while
            // the widget is inactive.
            machineGun.Reloading += OnReload;
            machineGun.Shoot += OnShoot;
            m_jetController.OnStartAerobatic += OnAerobatic;
            m_jetController.OnEndAerobatic += OnAerobaticEnd;
        }
    }
    private void Update() {
        // Shots left map onto 0.1 to 1.0: 15 of 30 shots gives 0.5 × 0.9 + 0.1 = 0.55, and an
        // empty magazine still shows 0.1.
        CurrentMag.fillAmount = ((float)machineGun.CurrentShots / machineGun.Magazine) * 0.9f + 0.1f;
    }

    public void OnReload()
    {
        StartCoroutine(Reload());
    }

    /// <summary>
    /// Switches to a radial fill for machineGun.reloadtime seconds, then back to a vertical fill
    /// set to full. Update keeps writing fillAmount meanwhile, so the radial view follows the shot
    /// count.
    /// </summary>
    IEnumerator Reload()
    {
        CurrentMag.fillMethod = Image.FillMethod.Radial360;
        isReloading = true;
        yield return new WaitForSeconds(machineGun.reloadtime);
        isReloading = false;
        CurrentMag.fillMethod = Image.FillMethod.Vertical;
        CurrentMag.fillAmount = 1;
    }

    private void OnShoot()
    {
    }

    public void OnPointerDownDelegate(PointerEventData data)
    {
        // During an aerobatic, firing is skipped, but the press is still recorded and the camera
        // and target still change, so the later release stays paired with it.
        if (canFire)
        {
            m_jetController.StartMachineGun();
        }
        isPressed = true;
        m_jetController.GetComponent<CameraController>().ChangeCam();
        Target.gameObject.SetActive(true);
    }

    public void OnPointerUpDelegate(PointerEventData data)
    {
        m_jetController.StopMachineGun();
        isPressed = false;
        m_jetController.GetComponent<CameraController>().ChangeCam();
        Target.gameObject.SetActive(false);
    }

    private void OnGameStarted()
    {
        if (!DontActivateOnStart)
        {
            gameObject.SetActive(true);
        }
    }

    private void OnGameOver()
    {
        gameObject.SetActive(false);
        // The reload and shoot handlers are dropped at game over. Removing them again in OnDestroy
        // does nothing, because removing a delegate that is not attached is a no-op in C#.
        machineGun.Reloading -= OnReload;
        machineGun.Shoot -= OnShoot;
    }

    /// <summary>
    /// If the button is held when an aerobatic starts, it is released as OnPointerUpDelegate would
    /// do, so fire stops and the target hides.
    /// </summary>
    private void OnAerobatic(AerobaticDescription aerobaticDescription)
    {
        canFire = false;
        if (isPressed)
        {
            m_jetController.StopMachineGun();
            isPressed = false;
            m_jetController.GetComponent<CameraController>().ChangeCam();
            Target.gameObject.SetActive(false);
        }
        
    }

    private void OnAerobaticEnd(AerobaticDescription aerobaticDescription)
    {
        canFire = true;
    }

    private void OnDestroy()
    {
        if (this.isInitialized && this.gameMode != null)
        {
            this.gameMode.OnGameStarted -= OnGameStarted;
            this.gameMode.OnGameOver -= OnGameOver;
            machineGun.Reloading -= OnReload;
            machineGun.Shoot -= OnShoot;
            m_jetController.OnStartAerobatic -= OnAerobatic;
            m_jetController.OnEndAerobatic -= OnAerobaticEnd;
        }
    }
}
