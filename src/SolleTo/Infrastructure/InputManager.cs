using System;
using System.Collections.Generic;
using UnityEngine;

namespace SolleTo.Infrastructure
{
    /// <summary>
    /// Turns Unity's input into the game's events once a frame: keys pressed and released (and
    /// their hotkeys), the left button as pointer hold and click, the right button as right click.
    /// On a phone the pointer is the finger on the view zone of MobileInput: it holds from touch
    /// to lift, turns the view while it moves, and a touch lifted without moving is a click.
    /// </summary>
    public class InputManager : Singleton
    {
        private static readonly KeyCode[] Keys = (KeyCode[])Enum.GetValues(typeof(KeyCode));

        private readonly Dictionary<KeyCode, Action> hotkeys_ = new Dictionary<KeyCode, Action>();
        private readonly HashSet<KeyCode> held_ = new HashSet<KeyCode>();
        private UnityEvent unityEvent_;
        private int pointerFinger_ = -1;
        private bool pointerMoved_;
        private Vector2 pointerStart_;

        public event EventHandler<InputEventArgs> ButtonPressed;
        public event EventHandler<InputEventArgs> ButtonReleased;
        public event EventHandler<InputEventArgs> PointerClicked;
        public event EventHandler<InputEventArgs> PointerHoldStart;
        public event EventHandler<InputEventArgs> PointerHoldEnd;
        public event EventHandler<InputEventArgs> MouseRightClick;

        public InputManager()
        {
            MobileInput = new MobileInput();
        }

        public MobileInput MobileInput { get; protected set; }

        /// <summary>
        /// Either Alt key held.
        /// </summary>
        public bool Alt
        {
            get { return Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt); }
        }

        /// <summary>
        /// The screen centre, where the crosshair aims.
        /// </summary>
        public Vector2 Center
        {
            get { return new Vector2(Screen.width * 0.5f, Screen.height * 0.5f); }
        }

        /// <summary>
        /// Where the player aims: the crosshair at the screen centre on a phone and while the cursor
        /// is locked, the pointer otherwise.
        /// </summary>
        public Vector2 Target
        {
            get { return CompileConstants.MOBILE || Cursor.lockState == CursorLockMode.Locked ? Center : (Vector2)Input.mousePosition; }
        }

        public override void Init()
        {
            SingletonManager.Get(out unityEvent_);
            unityEvent_.Subscribe(UnityEventType.Update, UnityUpdate);
        }

        public override void Dispose()
        {
            if (unityEvent_ != null)
            {
                unityEvent_.Unsubscribe(UnityEventType.Update, UnityUpdate);
            }
            Reset();
        }

        public void AddHotkey(KeyCode key, Action action)
        {
            hotkeys_[key] = action;
        }

        /// <summary>
        /// Forgets the hotkeys and the keys held.
        /// </summary>
        public void Reset()
        {
            hotkeys_.Clear();
            held_.Clear();
            pointerFinger_ = -1;
            MobileInput.HasRotate = false;
        }

        /// <summary>
        /// The jump button of the touch HUD: a press of the jump key.
        /// </summary>
        public void DoMobileJump()
        {
            Raise(ButtonPressed, KeyCode.Space);
            Raise(ButtonReleased, KeyCode.Space);
        }

        protected virtual void UnityUpdate()
        {
            if (Input.anyKeyDown)
            {
                foreach (KeyCode key in Keys)
                {
                    if (Input.GetKeyDown(key) && held_.Add(key))
                    {
                        KeyDown(key);
                    }
                }
            }
            foreach (KeyCode key in new List<KeyCode>(held_))
            {
                if (Input.GetKeyUp(key) || !Input.GetKey(key))
                {
                    held_.Remove(key);
                    KeyUp(key);
                }
            }
            if (CompileConstants.MOBILE)
            {
                UpdatePointerTouch();
            }
        }

        private void UpdatePointerTouch()
        {
            MobileInput.RotateDelta = Vector2.zero;
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);
                if (touch.phase == TouchPhase.Began)
                {
                    if (pointerFinger_ < 0 && MobileInput.IsInInputZone(touch.position, MobileInputType.Rotate))
                    {
                        pointerFinger_ = touch.fingerId;
                        pointerMoved_ = false;
                        pointerStart_ = touch.position;
                        RaisePointer(PointerHoldStart, touch.position);
                    }
                    continue;
                }
                if (touch.fingerId != pointerFinger_)
                {
                    continue;
                }
                if (touch.phase == TouchPhase.Moved)
                {
                    pointerMoved_ = true;
                    MobileInput.RotateDelta += touch.deltaPosition * (MobileInput.touchSensitivity * MobileInput.touchSensitivityCoeff);
                }
                else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    pointerFinger_ = -1;
                    RaisePointer(PointerHoldEnd, touch.position);
                    if (!pointerMoved_ && touch.phase == TouchPhase.Ended)
                    {
                        RaisePointer(PointerClicked, touch.position);
                    }
                }
            }
            MobileInput.HasRotate = pointerFinger_ >= 0;
        }

        private void RaisePointer(EventHandler<InputEventArgs> handler, Vector2 position)
        {
            if (handler != null)
            {
                handler(this, new InputEventArgs { keyCode = KeyCode.Mouse0, pointerPosition = position, currentPosition = position, holdStartPosition = pointerStart_, type = MobileInputType.Rotate });
            }
        }

        private void KeyDown(KeyCode key)
        {
            if (key == KeyCode.Mouse0)
            {
                Raise(PointerHoldStart, key);
                return;
            }
            Action hotkey;
            if (hotkeys_.TryGetValue(key, out hotkey))
            {
                hotkey();
            }
            Raise(ButtonPressed, key);
        }

        private void KeyUp(KeyCode key)
        {
            if (key == KeyCode.Mouse0)
            {
                Raise(PointerHoldEnd, key);
                Raise(PointerClicked, key);
                return;
            }
            if (key == KeyCode.Mouse1)
            {
                Raise(MouseRightClick, key);
                return;
            }
            Raise(ButtonReleased, key);
        }

        private void Raise(EventHandler<InputEventArgs> handler, KeyCode key)
        {
            if (handler != null)
            {
                handler(this, new InputEventArgs { keyCode = key, pointerPosition = Target, currentPosition = Target });
            }
        }
    }
}
