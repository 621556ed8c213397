/*
 * Controls a VideoPlayer either by normal playback or by stepping its time by hand, forwards or
 * backwards at a chosen speed. The public methods set a mode string, a speed and the isplaying
 * flag. FixedUpdate reads the mode to step the time, and resets everything to "stop" at speed 1
 * once either end of the clip is reached.
 */
using UnityEngine;
using UnityEngine.Video;


[RequireComponent(typeof(VideoPlayer))]
public class VideoController : MonoBehaviour {

    [SerializeField]
    VideoPlayer unity_video;

    private bool isplaying;

    private float play_speed = 1.0f;

    private string play_mode = "stop";

    // Use this for initialization
    void Start () {
        // Playing and at once pausing leaves the player paused until one of the public methods is
        // called.
        unity_video.Play();
        unity_video.Pause();
    }

    void FixedUpdate () {
        // Time.deltaTime read inside FixedUpdate is the fixed timestep, so each step moves
        // fixedDeltaTime × speed; at 0.02 s and speed 2 that is 0.04 s per step.
        switch (play_mode)
        {
            case "back":
                Reverse();
                break;
            case "forward":
                Forward();
                break;
            case "reverse":
                Reverse();
                break;
            default:
                break;
        }

        if (isplaying)
        {
            // Forward and reverse steps of deltaTime*speed may step past either end, so reaching
            // or passing it stops playback. Play starts at time 0, so there only the end counts.
            if ((unity_video.time <= 0 && play_mode != "play") || unity_video.time >= unity_video.clip.length)
            {
                isplaying = false;
                play_mode = "stop";
                play_speed = 1.0f;
            }
        }
    }

    public void Play()
    {
        play_speed = 1.0f;
        isplaying = true;
        play_mode = "play";
        unity_video.Play();
    }

    public void Back()
    {
        isplaying = true;
        // Manual stepping takes over from the player's own playback.
        unity_video.Pause();
        // The time starts at the clip end. The first Reverse step runs before the end check, so it
        // is already below the length and playback does not stop at once. play_speed is not reset,
        // so after PlayForward(2) Back also runs at double speed.
        unity_video.time = unity_video.clip.length;
        play_mode = "back";
    }

    public void PlayForward(float speed)
    {
        isplaying = true;
        play_speed = speed;
        play_mode = "forward";
        unity_video.Pause();
    }

    public void PlayReverse(float speed)
    {
        isplaying = true;
        play_speed = speed;
        play_mode = "reverse";
        unity_video.Pause();
    }

    public void Pause()
    {
        isplaying = false;
        // "pause" matches no case in FixedUpdate, and isplaying is false, so the time stays put
        // while play_speed is kept.
        play_mode = "pause";
        unity_video.Pause();
    }

    public void Stop()
    {
        play_speed = 1.0f;
        isplaying = false;
        play_mode = "stop";
        unity_video.Stop();
    }

    void Forward()
    {
        if (!isplaying)
            return;

        unity_video.time = unity_video.time + Time.deltaTime * play_speed;
    }

    void Reverse()
    {
        if (!isplaying)
            return;
        // A step may take the time below 0; the end check in FixedUpdate then stops playback.
        unity_video.time = unity_video.time - Time.deltaTime * play_speed;
    }
}
