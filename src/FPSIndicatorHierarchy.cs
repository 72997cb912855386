/*
 * Measures frame rate and draws it in a draggable immediate-mode GUI window. Update adds timeScale
 * divided by deltaTime each frame. Every `frequency` seconds the FPS coroutine turns that sum into
 * an average, updates the current, max and min strings and the colour, and appends positive
 * samples to a rolling list. UpdateMidFPS averages that list every five seconds to produce the
 * middle value. OnGUI draws the four strings, and clicking the window resets max and min.
 */
using SolleTo.Infrastructure;
using SolleTo.Utils.Unity;
using EvriNex.Infrastructure;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed class FPSIndicatorHierarchy : MonoBehaviour
{
  public bool updateColor = true;
  public float frequency = 0.5f;
  public int nbDecimal = 1;

  Rect _startRect;
  Color _color = Color.white;
  float _accum = 0;
  int _frames = 0;
  string _sFPS = string.Empty;
  GUIStyle _style;

  /// <summary>
  /// Max starts at 0 and min at 300, so the first real sample replaces both.
  /// </summary>
  float _maxFPS = 0;
  string _maxFPSFormat = "0.0";
  float _minFPS = 300;
  string _minFPSFormat = "300.0";

  float _sumFps = 0;
  int _countFps = 0;

  string _middleFPS = "0.0";
  /// <summary>
  /// Used by Start as both the first delay and the repeat period of UpdateMidFPS.
  /// </summary>
  float _updateTime = 5.0f;

  List<float> _fpsArray;

  float _scaleCoeff;

  void Awake()
  {
    // Sizes scale against a 768-pixel-high reference screen: at 1080 pixels high the coefficient
    // is 1.40625 and the window becomes about 422 × 141.
    _scaleCoeff = Screen.height / 768.0f;
    _startRect = new Rect(0, 0, 300 * _scaleCoeff, 100 * _scaleCoeff);
    _sumFps = 0;
    _countFps = 0;

    _fpsArray = new List<float>();
  }

  void Start()
  {
    InvokeRepeating("UpdateMidFPS", _updateTime, _updateTime);
    StartCoroutine(FPS());
  }

  void Update()
  {
    // Adds the instantaneous rate of this frame; at timeScale 1 a 0.02 s frame adds 50, and
    // dividing by _frames later gives the average.
    _accum += Time.timeScale / Time.deltaTime;
    ++_frames;
  }

  void OnGUI()
  {
    // GUI.skin is read here inside OnGUI, and the style is created once and then reused.
    if (_style == null)
    {
      _style = new GUIStyle(GUI.skin.label);
      _style.normal.textColor = Color.white;
      _style.alignment = TextAnchor.UpperCenter;
      _style.fontSize = Mathf.RoundToInt(28 * _scaleCoeff);
    }

    // With updateColor off the window is tinted white whatever the measured rate.
    GUI.color = updateColor ? _color : Color.white;

    // GUI.Window returns the rect after any drag, so storing it keeps the window where the user
    // moved it.
    _startRect = GUI.Window(1, _startRect, DoMyWindow, string.Empty);
  }

  /// <summary>
  /// Averages the stored samples; with samples 60 and 30 and nbDecimal 1 the MID text becomes
  /// "45.0".
  /// </summary>
  void UpdateMidFPS()
  {
    float sum = 0;

    for (int i = 0; i < _fpsArray.Count; ++i)
    {
      float fps = _fpsArray[i];

      if (fps > 0)
      {
        sum += fps;
      }
    }

    sum /= _fpsArray.Count;

    // The decimal count is clamped before building the "f" format, so nbDecimal 12 gives "f10".
    _middleFPS = sum.ToString("f" + Mathf.Clamp(nbDecimal, 0, 10));
  }

  /// <summary>
  /// Loops for as long as the component runs, and each pass averages only the frames counted since
  /// the previous pass.
  /// </summary>
  IEnumerator FPS()
  {
    // When nothing has been counted yet, for example on the Start frame, it waits one frame so the
    // first average has data.
    if (_accum == 0 || _frames == 0)
    {
      yield return null;
    }

    for (; ; )
    {
      // Example: 30 frames whose rates sum to 1800 give 60.
      float fps = _accum / _frames;

      _sumFps += fps;
      ++_countFps;

      if (fps > 0)
      {
        _fpsArray.Add(fps);

        // Keeps at most 320 samples by dropping the oldest; at the default 0.5 s frequency that
        // spans 160 seconds.
        if (_fpsArray.Count > 320)
        {
          _fpsArray.RemoveAt(0);
        }
      }

      if (fps > _maxFPS)
      {
        _maxFPS = fps;
        _maxFPSFormat = _maxFPS.ToString("f" + Mathf.Clamp(nbDecimal, 0, 10));
      }

      if (fps < _minFPS)
      {
        _minFPS = fps;
        _minFPSFormat = _minFPS.ToString("f" + Mathf.Clamp(nbDecimal, 0, 10));
      }

      _sFPS = fps.ToString("f" + Mathf.Clamp(nbDecimal, 0, 10));

      // 30 or more shows green, above 10 but under 30 red, and 10 or less yellow.
      _color = (fps >= 30) ? Color.green : ((fps > 10) ? Color.red : Color.yellow);

      // Clearing after each read makes the next average cover only the coming interval.
      _accum = 0;
      _frames = 0;

      yield return new WaitForSeconds(frequency);
    }
  }

  /// <summary>
  /// Lays out two columns, each half the window wide: current and max on the left, min and mid on
  /// the right, at 10 and 50 scaled units from the top.
  /// </summary>
  void DoMyWindow(int windowID)
  {
    GUI.Label(new Rect(0, 10 * _scaleCoeff, _startRect.width / 2, _startRect.height), _sFPS + " FPS", _style);
    GUI.Label(new Rect(0, 50 * _scaleCoeff, _startRect.width / 2, _startRect.height), _maxFPSFormat + " MAX", _style);
    GUI.Label(new Rect(_startRect.width / 2, 10 * _scaleCoeff, _startRect.width / 2, _startRect.height), _minFPSFormat + " MIN", _style);
    GUI.Label(new Rect(_startRect.width / 2, 50 * _scaleCoeff, _startRect.width / 2, _startRect.height), _middleFPS + " MID", _style);

    // An invisible button covering the window resets max and min when clicked; MID stays as it is
    // until the next five-second update.
    if (GUI.Button(new Rect(10, 5, _startRect.width - 20, _startRect.height - 10), string.Empty, _style))
    {
      _sumFps = 0;
      _countFps = 0;

      _maxFPS = 0;
      _maxFPSFormat = "0.0";
      _minFPS = 300;
      _minFPSFormat = "300.0";
    }

    // Called last so the whole window stays draggable.
    GUI.DragWindow();
  }
}
