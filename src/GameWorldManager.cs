/*
 * Blends fog and ambient light between day and night colors taken from a world clock, and switches
 * between two ambient sounds at the boundary. Update runs the cycle every frame, and nothing
 * happens until _worldTime reports it is configured.
 */
using Mirror;
using UnityEngine;

public class GameWorldManager : MonoBehaviour
{
    public static GameWorldManager _current;

    [Header("Day/Night Cycle")]
    public WorldTime _worldTime;
    public ClockSetting _clockSetting;
    public int _timeDisplay;
    public float _dayNightCycleInterval;
    public float _dayNightCycleSmooth; // time between cycles
    public float _currentDayNightCycleBuffer;

    [Header("Day/Night Audio")]
    public AudioSource _dayNightASrc;
    public AudioClip _rooster;
    public AudioClip _wolf;
    public void Awake()
    {
        if (_current == null)
            _current = this;
    }
    public void Start()
    {

    }
    public void Update()
    {
        Server_DayNightCycleRuntime();
    }

    // Day/Night Cycle

    #region Day/Night Cycle - Runtime
    public void Server_DayNightCycleRuntime()
    {
        if (_worldTime != WorldTime.NULL)
        {
            _timeDisplay = (int)(_clockSetting._currentTime / 360f * 2400f);

            if (_timeDisplay >= 600 && _timeDisplay < 1800)
            {
                // Each frame moves a fraction of deltaTime × _dayNightCycleInterval toward the
                // target colour, so the light eases across rather than snapping.
                RenderSettings.fogColor = Color.Lerp(RenderSettings.fogColor, _clockSetting.dayFogColor, Time.deltaTime * _dayNightCycleInterval);
                RenderSettings.ambientLight = Color.Lerp(RenderSettings.ambientLight, _clockSetting.dayLightColor, Time.deltaTime * _dayNightCycleInterval);

                // Clips swap only when the current clip is the other one, so a source that starts
                // with neither never plays.
                if (_dayNightASrc.clip == _wolf)
                {
                    _dayNightASrc.Stop();
                    _dayNightASrc.clip = _rooster;
                    _dayNightASrc.PlayOneShot(_rooster);
                }
            }
            else
            {
                RenderSettings.fogColor = Color.Lerp(RenderSettings.fogColor, _clockSetting.nightFogColor, Time.deltaTime * _dayNightCycleInterval);
                RenderSettings.ambientLight = Color.Lerp(RenderSettings.ambientLight, _clockSetting.nightLightColor, Time.deltaTime * _dayNightCycleInterval);

                if (_dayNightASrc.clip == _rooster)
                {
                    _dayNightASrc.Stop();
                    _dayNightASrc.clip = _wolf;
                    _dayNightASrc.PlayOneShot(_wolf);
                }
            }
        }
    }
    #endregion
}
