/*
 * Turns the selected control scheme into movement commands for the sibling PlayerJetController on
 * every frame. Gamepad and joystick axes push the horizontal and vertical targets a little further
 * each frame. Gyroscope mode instead uses device tilt to steer toward the edge targets 0 or 1. The
 * scheme is read from the settings manager in Awake and follows its change event. Input is
 * switched off when the player dies and for the length of a Loop aerobatic.
 */
using UnityEngine;

[RequireComponent(typeof(PlayerJetController))]
public class PlayerJetInputController : MonoBehaviour
{
    /// <summary>
    /// Centre angle for gyroscope pitch. Calibrate and SaveStartAngles overwrite it with the
    /// device's current angle.
    /// </summary>
    [SerializeField]
    private float vertGyroStartAngle = 90;
    [SerializeField]
    private float vertGyroMaxDeviation = 10;
    [SerializeField]
    private float gyroError = 1;
    [SerializeField]
    private float accelerometerMultiply = 4;
    [SerializeField]
    private float accelerometerError = 0.05f;

    /// <summary>
    /// Cached copy of the settings value, updated by OnControlTypeChanged so Update does not read
    /// settings each frame.
    /// </summary>
    private JetControlType controlType;
    private PlayerJetController jetController;

    private void Awake()
    {
        jetController = GetComponent<PlayerJetController>();
        jetController.OnPlayerDead += OnPlayerDead;
        jetController.OnStartAerobatic += OnStartAerobatic;
        jetController.OnEndAerobatic += OnAerobaticEnd;

        controlType = Managers.settingsManager.jetControlType;
        Managers.settingsManager.OnControlTypeChanged += OnControlTypeChanged;
    }
    // Update is called once per frame
    void Update()
    {
        if (controlType == JetControlType.Gamepad || controlType == JetControlType.Joystick)
        {
            // Values within ±0.01 of zero count as centred. A deflected stick moves the target 0.1
            // past its current value each frame, so holding it keeps the jet moving, and the
            // stick's magnitude is the speed.
            if (Managers.inputManager.HorizontalAxis < -0.01f)
            {
                jetController.HorMove(jetController.currentHorizontalTargetPosition - 0.1f,
                    Mathf.Abs(Managers.inputManager.HorizontalAxis));
            }
            else if (Managers.inputManager.HorizontalAxis > 0.01f)
            {
                jetController.HorMove(jetController.currentHorizontalTargetPosition + 0.1f,
                    Mathf.Abs(Managers.inputManager.HorizontalAxis));
            }
            else
            {
                jetController.StopHorMove();
            }

            if (Managers.inputManager.VerticalAxis < -0.01f)
            {
                jetController.VertMove(jetController.currentVerticalTargetPosition - 0.1f,
                    Mathf.Abs(Managers.inputManager.VerticalAxis));
            }
            else if (Managers.inputManager.VerticalAxis > 0.01f)
            {
                jetController.VertMove(jetController.currentVerticalTargetPosition + 0.1f,
                    Mathf.Abs(Managers.inputManager.VerticalAxis));
            }
            else
            {
                jetController.StopVertMove();
            }
        }
        else if (controlType == JetControlType.Gyroscope)
        {
            float accelX = Managers.inputManager.Acceleration.x;
            // Tilts within accelerometerError are treated as level. Otherwise the tilt direction
            // picks edge target 0 or 1, and the speed grows with tilt: accelX 0.2 with multiplier
            // 4 gives 0.8.
            if (Mathf.Abs(accelX) > accelerometerError)
            {
                if (accelX > 0)
                {
                    jetController.HorMove(1, Mathf.Abs(accelX * accelerometerMultiply));
                }
                else
                {
                    jetController.HorMove(0, Mathf.Abs(accelX * accelerometerMultiply));
                }
            }
            else
            {
                jetController.StopHorMove();
            }

            // The angle is clamped to start ± maxDeviation, so the speed below stays between 0 and
            // 1. With start 90 and deviation 10, an angle of 95 gives -5 and VertMove(1, 0.5),
            // while 110 clamps to 100 and gives full speed 1.
            float gyroDevY = vertGyroStartAngle - Mathf.Clamp(GeometryUtils.Angle360ToSigned180(Managers.inputManager.GyroAttitude.eulerAngles.y),
                                 vertGyroStartAngle - vertGyroMaxDeviation, vertGyroStartAngle + vertGyroMaxDeviation);
            if (Mathf.Abs(gyroDevY) > gyroError)
            {
                if (gyroDevY > 0)
                {
                    jetController.VertMove(0, Mathf.Abs(gyroDevY) / vertGyroMaxDeviation);
                }
                else
                {
                    jetController.VertMove(1, Mathf.Abs(gyroDevY) / vertGyroMaxDeviation);
                }
            }
            else
            {
                jetController.StopVertMove();
            }
        }
    }

    /// <summary>
    /// Makes the current device pitch the neutral position, then sends the jet toward the vertical
    /// middle at full speed.
    /// </summary>
    public void Calibrate()
    {
        SaveStartAngles();
        jetController.VertMove(0.5f, 1);
    }

    public void SaveStartAngles()
    {
        vertGyroStartAngle = GeometryUtils.Angle360ToSigned180(Managers.inputManager.GyroAttitude.eulerAngles.y);
    }

    public void SetDrossel(float drosselPosition)
    {
        jetController.currentDrosselPosition = drosselPosition;
    }

    public void OnPlayerDead()
    {
        enabled = false;
    }

    public void OnControlTypeChanged(JetControlType type)
    {
        controlType = type;
    }

    private void OnDestroy()
    {
        if (Managers.settingsManager != null)
        {
            Managers.settingsManager.OnControlTypeChanged -= OnControlTypeChanged;
        }
    }

    /// <summary>
    /// A Loop takes control of the jet, so player input is suspended until OnAerobaticEnd.
    /// </summary>
    private void OnStartAerobatic(AerobaticDescription aero)
    {
        if (aero.aerobatic == Aerobatics.Loop)
        {
            enabled = false;
        }
    }
    private void OnAerobaticEnd(AerobaticDescription aero)
    {
        // The dead check stops the end of a loop from re-enabling input after OnPlayerDead has
        // disabled it.
        if (aero.aerobatic == Aerobatics.Loop && !jetController.IsDead)
        {
            enabled = true;
        }
    }
}
