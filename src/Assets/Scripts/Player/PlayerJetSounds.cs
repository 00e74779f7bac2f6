/*
 * Plays the jet's sounds. An engine loop follows the throttle, and one-shot effects answer the
 * PlayerJetController events subscribed in Awake.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class PlayerJetSounds : MonoBehaviour
{

    [SerializeField]
    private AudioSource soundsAudio;
    [SerializeField]
    private AudioSource jetAudio;

    [SerializeField]
    private float minVol = 0.6f;
    [SerializeField]
    private float maxVol = 1f;
    [SerializeField]
    private float minPitch = 0.6f;
    [SerializeField]
    private float maxPitch = 1.2f;

    [SerializeField]
    private List<AudioClip> closeFlightClips;
    [SerializeField]
    private AudioClip missileLaunch;
    [SerializeField]
    private AudioClip missileDodge;
    [SerializeField]
    private AudioClip loop;
    [SerializeField]
    private AudioClip flares;
    [SerializeField]
    private AudioClip alarm;

    private PlayerJetController jetController;

    /// <summary>
    /// jetAudio is unmuted here without a null check, so it must be assigned in the inspector.
    /// </summary>
    private void Awake()
    {
        jetController = GetComponent<PlayerJetController>();

        jetController.OnPlayerDead += OnPlayerDead;
        jetController.OnCloseFlight += OnCloseFlight;
        jetController.OnMissileLaunch += OnMissileLaunch;
        jetController.OnStartAerobatic += OnStartAerobatic;
        jetController.OnStartFlares += OnStartFlares;
        jetController.OnMissileDodge += OnMissileDodge;

        jetAudio.mute = false;
    }

    void Update()
    {
        if (jetAudio != null)
        {
            // Mathf.Lerp clamps the throttle to 0..1. A throttle of 0.5 gives volume 0.8 and pitch
            // 0.9 with the default ranges.
            jetAudio.volume = Mathf.Lerp(minVol, maxVol, jetController.currentDrosselPosition);
            jetAudio.pitch = Mathf.Lerp(minPitch, maxPitch, jetController.currentDrosselPosition);
        }
    }

    private void OnPlayerDead()
    {
        if (jetAudio != null)
        {
            // Update keeps setting volume and pitch after death, but the muted source stays
            // silent.
            jetAudio.mute = true;
        }
    }

    private void OnCloseFlight()
    {
        if (soundsAudio != null && closeFlightClips != null && closeFlightClips.Count > 0)
        {
            // Random.Range with int arguments excludes the upper bound, so any clip in the list
            // may be chosen.
            soundsAudio.PlayOneShot(closeFlightClips[Random.Range(0, closeFlightClips.Count)]);
        }
    }

    private void OnMissileLaunch(PlayerMissile mis)
    {
        if (soundsAudio != null)
        {
            soundsAudio.PlayOneShot(missileLaunch);
        }
    }

    private void OnMissileDodge()
    {
        if (soundsAudio != null)
        {
            soundsAudio.PlayOneShot(missileDodge);
        }
    }

    private void OnStartAerobatic(AerobaticDescription aero)
    {
        if(soundsAudio != null && aero.aerobatic == Aerobatics.Loop)
        {
            soundsAudio.PlayOneShot(loop);
        }
    }

    private void OnStartFlares()
    {
        if (soundsAudio != null)
        {
            soundsAudio.PlayOneShot(flares);
        }
    }

    /// <summary>
    /// Public and not bound to a jet event, so other code must call it to play the alarm.
    /// </summary>
    public void MissileApproach()
    {
        if (soundsAudio != null)
        {
            soundsAudio.PlayOneShot(alarm);
        }
    }
}
