/*
 * Plays a camera animation sequence when the component is enabled. It hands the main camera's
 * CinematicCamera the camera transform, ease values and clip list, plays each clip of the
 * Animation in turn, and waits for each to stop. While it runs, player shooting, dodging, jumping
 * and moving are limited by the disable flags. EndSequence lifts them and returns to the main
 * camera unless the last view is held. Awake must find the tagged main camera first, since
 * OnEnable and OnDisable use the cached controller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;

[Serializable]
public class CinematicEvent : MonoBehaviour
{
    public Transform cineCameraTrans = null;

    [NonSerialized]
    public CameraController camController = null;

    [NonSerialized]
    public CinematicCamera cineCamBehaviour = null;

    public bool HoldLastView_ = false;

    public bool Repeatable_ = false;

    public Animation cineCamAnimation = null;

    [NonSerialized]
    public List<AnimationState> animStateList = new List<AnimationState>();

    /// <summary>
    /// Set when a run finishes; with Repeatable_ false it keeps OnEnable from playing the sequence
    /// again.
    /// </summary>
    [NonSerialized]
    public bool cineComplete_ = false;

    public float cameraEase = 1;

    public float easeIn = 0;

    public float easeOut = 0;

    public bool disablePlayerShoot = true;

    public bool disablePlayerDodge = true;

    public bool disablePlayerJump = false;

    public bool disablePlayerMove = false;

    public virtual void Awake()
    {
        InitInfo();
    }

    public virtual void InitInfo()
    {
        camController = (CameraController) GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(CameraController));
        cineCamBehaviour = (CinematicCamera) camController.GetComponent(typeof(CinematicCamera));
    }

    public virtual void Start()
    {
    }

    /// <summary>
    /// Nothing happens when no CharController exists; true applies this event's flags, and false
    /// clears every restriction whatever the flags are.
    /// </summary>
    public virtual void DisablePlayer(bool b)
    {
        CharController charControl = (CharController) UnityEngine.Object.FindObjectOfType(typeof(CharController));
        CharPhysMotor charPhysMotor = (CharPhysMotor) UnityEngine.Object.FindObjectOfType(typeof(CharPhysMotor));
        if (charControl)
        {
            if (b)
            {
                charControl.disableShoot_ = disablePlayerShoot;
                charControl.disableDodge_ = disablePlayerDodge;
                charPhysMotor.disableJump_ = disablePlayerJump;
                charControl.PlayerControlActive(!disablePlayerMove);
            }
            else
            {
                charControl.disableShoot_ = false;
                charControl.disableDodge_ = false;
                charPhysMotor.disableJump_ = false;
                charControl.PlayerControlActive(true);
            }
        }
    }

    /// <summary>
    /// Appends one AnimationState per clip of cineCamAnimation, in the Animation's own enumeration
    /// order, which RunSequence then follows by index.
    /// </summary>
    public virtual void InitAnimStateList()
    {
        object item;
        IEnumerator iterator = UnityRuntimeServices.GetEnumerator(cineCamAnimation);
        while (iterator.MoveNext())
        {
            item = iterator.Current;
            animStateList.Add((AnimationState) RuntimeServices.Coerce(item, typeof(AnimationState)));
            UnityRuntimeServices.Update(iterator, item);
        }
    }

    public virtual void OnEnable()
    {
        // The sequence plays, and the player is locked, only on the first run or when repeatable.
        if ((!cineComplete_) || Repeatable_)
        {
            InitAnimStateList();
            cineCamAnimation.Rewind();
            camController.SwitchCam((int)CamBehaviours.cinematic);
            cineCamBehaviour.InitCameraProperties(cineCameraTrans, cameraEase, easeIn, easeOut);
            cineCamBehaviour.InitCineSequence(cineCamAnimation, animStateList);

            // The coroutine runs up to its first yield here, so the first clip is already playing
            // when the player is locked.
            StartCoroutine_Auto(RunSequence());
            DisablePlayer(true);
        }
    }

    public virtual void OnDisable()
    {
        // Switches back even if the sequence was still running, or never started because it was
        // already complete.
        camController.SwitchCam((int)CamBehaviours.main);
    }

    public virtual void Update()
    {
    }

    public virtual IEnumerator RunSequence()
    {
        int i = 0;
        // Clips play one after another, and each must stop before the next starts, so a clip that
        // never stops playing keeps the sequence from ending.
        while (i < cineCamAnimation.GetClipCount())
        {
            cineCamAnimation.Play(animStateList[i].name);
            yield return StartCoroutine_Auto(WaitForAnimation(cineCamAnimation));
            i++;
        }

        EndSequence();
    }

    public virtual void EndSequence()
    {
        cineComplete_ = true;
        DisablePlayer(false);
        if (!HoldLastView_)
        {
            camController.SwitchCam((int)CamBehaviours.main);
        }
    }

    public virtual IEnumerator WaitForAnimation(Animation animation)
    {
        // Yields at least one frame before the first isPlaying check, then one frame per check.
        do
        {
            yield return null;
        }
        while (animation.isPlaying);
    }

    public virtual void Main()
    {
    }
}
