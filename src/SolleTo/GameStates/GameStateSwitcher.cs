/*
 * Switches between game states registered as integer keys mapped to GameState types, and rebuilds
 * the SingletonManager on each switch. The first load initialises singletons and builds the state
 * at once. Later loads stop threads, dispose or reset singletons, and load the "Empty" scene
 * asynchronously. Wait polls on the persistent UnityEventComponent's NullEvent until that scene is
 * done, frees unused assets and calls ClearAndLoad, which raises Cleared, registers the new state
 * and raises Loaded.
 */
using System;
using Extensions;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using SolleTo;
using SolleTo.Infrastructure;
using SolleTo.Animations;

#pragma warning disable 0109, 0649, 0414

namespace SolleTo.GameStates
{
    public class GameStateSwitcher
    {
        /// <summary>
        /// Static, so subscribers can attach before Instance exists; it is raised with the
        /// requested key before any teardown starts.
        /// </summary>
        public static event Action<int> TransitionStarted;
        public event Action Cleared;
        public event Action Loaded;

        public static GameStateSwitcher Instance { get; private set; }
        public static int CurrentGameState { get; private set; }
        public int NextGameState { get; private set; }

        public int resetGameState ;
        public int defaultGameState ;

        Dictionary<int, Type> gamestatesMap_ ;
        bool hardReset_ = false;

        AsyncOperation loading_ = null;

        string nextGameStateComment_;

        UnityEventComponent unityEvent_ ;

        public GameStateSwitcher(int resetGameState, int defaultGameState)
        {
            Instance = this ; 
            this.resetGameState = resetGameState ;
            this.defaultGameState = defaultGameState ;
            virgin_ = true ;
            gamestatesMap_ = new Dictionary<int, Type>();
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            // Marked DontDestroyOnLoad so its UnityEventComponent keeps firing NullEvent while the
            // "Empty" scene replaces the current one.
            GameObject go = new GameObject() ;
            GameObject.DontDestroyOnLoad(go);
            unityEvent_ = go.AddComponent<UnityEventComponent>();
        }

        public static void ReloadGameState()
        {
            Instance.LoadGameStateAsync(Instance.NextGameState);
        }

        /// <summary>
        /// La fonction a utiliser pour acceder au menus
        /// </summary>
        /// <param name="type">Type.</param>
        public void LoadGameStateAsync(int type, string comment = null)
        {
            TransitionStarted.SafeInvoke(type);
            // Only a request for resetGameState makes the next switch call Dispose instead of
            // Reset.
            hardReset_ = type == resetGameState ;
            CurrentGameState = NextGameState;
            NextGameState = type;
            // With no comment the key itself is used, e.g. key 3 gives "3"; this string is later
            // passed to SingletonManager.Init.
            nextGameStateComment_ = (comment == null) ? type.ToString() : comment;
            LoadNextGameState();
        }

        /// <summary>
        /// >
        /// La fonction a lier à l'evenement correspondant (juste apres la lecture des xml
        /// mobiles.
        /// </summary>
        public void PerformDataLoaded(object sender, EventArgs e)
        {
            SingletonManager.InitiatePhase(SingletonManagerCore.SingletonPhase.DataLoaded);
        }

        /// <summary>
        /// Déclarez une scene au système
        /// </summary>
        /// <param name="gamestate">clef de la scene</param>
        /// <param name="type">type de la scene</param>
        public void SetGamestate(int gamestate, Type type)
        {
            // Dictionary.Add throws ArgumentException if the key is already registered.
            gamestatesMap_.Add(gamestate, type);
        }

        // Clear everything, and load again
        void ClearAndLoad()
        {
            // The quit handler is attached only when PermanentUnityEvent is first added, so later
            // reloads do not subscribe it again.
            if (!SingletonManager.Contains<PermanentUnityEvent>())
            {
                PermanentUnityEvent pueObject = SingletonManager.Add<PermanentUnityEvent>(true) ;
                pueObject.Subscribe(UnityEventType.ApplicationQuit, HandleApplicationQuit);
            }

            if (Cleared != null) {
                Cleared();
            }
            Load();
            if (Loaded != null)
            {
                Loaded();
            }
        }

        void HandleApplicationQuit()
        {
            SingletonManager.Dispose();
        }

        // Load the current scene
        void Load()
        {
            // Throws KeyNotFoundException for a key never passed to SetGamestate; the type needs a
            // parameterless constructor and must derive from GameState.
            Type curtype = gamestatesMap_[NextGameState];
            GameState state = (GameState)Activator.CreateInstance(curtype);
            state.type = NextGameState;
            SingletonManager.Add(state);
            SingletonManager.Add<SingletonManagerCore.Slowpoke>();            
            SingletonManager.InitiatePhase(SingletonManagerCore.SingletonPhase.Init);               
        }

        // After unload
        void LoadNextGameState()
        {
            if (virgin_) {
                virgin_ = false;
                SingletonManager.Init(nextGameStateComment_);
                ClearAndLoad();
            }
            else
            {                
                // The ThreadStop phase runs while the old singletons still exist, before Dispose
                // or Reset tears them down.
                SingletonManager.InitiatePhase(SingletonManagerCore.SingletonPhase.ThreadStop);
                if (hardReset_)
                {
                    SingletonManager.Dispose();
                }
                else
                {
                    SingletonManager.Reset();                    
                }
                hardReset_ = false;
                SingletonManager.Init(nextGameStateComment_);
                // Wait runs on every NullEvent and checks loading_ for null, so subscribing just
                // before the load starts is harmless; it unsubscribes itself once isDone.
                unityEvent_.NullEvent += Wait;   
                loading_ = SceneManager.LoadSceneAsync("Empty");
            }
        }
        #pragma warning disable 0219

        void Wait(UnityEventType type)
        {
            if ((loading_ != null) && loading_.isDone)
            {                
                unityEvent_.NullEvent -= Wait;
                loading_ = null;
                // Runs only after the old scene is fully replaced, so the previous state's unused
                // assets can be released before the next state is built.
                Resources.UnloadUnusedAssets();
                GC.Collect();
                ClearAndLoad();
            }
        }

        bool virgin_ = true ;

        public static void RestartGame()
        {
            Instance.LoadGameStateAsync(Instance.resetGameState);
        }

        public static void LoadDefaultState()
        {
            Instance.LoadGameStateAsync(Instance.defaultGameState);
        }
    }
}
