/*
 * Keeps persistent per-user counters and turns selected counter values into named events that are
 * handed to every registered IStatistic aggregator. The static entry points go through the
 * instance that OnDataLoaded stores in a static field, and return quietly (IncrementStat returns
 * 0) until then. With TrySendEvent, IncrementStatInternal bumps and saves the counter first;
 * TrySendEventInternal then reads the new count and picks a milestone event name.
 * SendEventInternal builds one shared key/value map from the user id and from positional
 * parameters chosen by that name, and passes it to each aggregator in registration order. A second
 * namespace maps tutorial prompt and progress values to numeric ids, which it sends only on a
 * first load.
 */
using UnityEngine;
using Game.Statistics;
using System.Collections.Generic;
using Content;
using static Content.ContentMap;
using System.Text;

namespace Game
{
    /// <summary>
    /// Nothing here does real work until the OnDataLoaded override has filled the static reference
    /// and the two persistent objects; before that every public static call returns early.
    /// </summary>
    public class StatisticsManager : PermanentSingleton
    {
        #region Fields

        /// <summary>
        /// The static methods reach the instance only through this field, so a null value turns
        /// SendEvent, TrySendEvent and IncrementStat into no-ops.
        /// </summary>
        private static StatisticsManager _statisticsManager;

        /// <summary>
        /// Counter object, changed in place by IncrementStatInternal and saved after each
        /// increment; TrySendEventInternal reads it to pick milestone events, and both return early
        /// while it is null.
        /// </summary>
        private PersistanceUserStat _userStat;
        /// <summary>
        /// Only userId is read, and it is added to each event as "user_id" when it is non-empty.
        /// </summary>
        private PersistanceUserData _userData;

        /// <summary>
        /// Every event goes to every entry, in the order they were added; duplicates are not
        /// filtered, so an aggregator added twice receives each event twice.
        /// </summary>
        private List<IStatistic> _aggregators = new List<IStatistic>();

        /// <summary>
        /// Holds the parameters of the event being built so PutParam can read them by index; each
        /// SendEventInternal call replaces it, and it keeps pointing at the last array afterwards.
        /// </summary>
        private object[] _eventParams;

        /// <summary>
        /// One dictionary reused for all events: it is cleared at the start of each
        /// SendEventInternal and handed to aggregators by reference, so an aggregator that keeps it
        /// past SendEvent sees it change on the next event.
        /// </summary>
        private Dictionary<string, object> _map = new Dictionary<string, object>();

        #endregion

        #region Properties

        /// <summary>
        /// Returns the same counter object that IncrementStatInternal mutates, not a copy.
        /// </summary>
        public PersistanceUserStat UserStatData
        {
            get { return _userStat; }
        }

        #endregion



        #region Methods

        /// <summary>
        /// Sends any event name without touching counters; how the positional parameters become map
        /// keys depends on the name's case in SendEventInternal, and a name with no case there goes
        /// out with user_id only.
        /// </summary>
        public static void SendEvent(string eventName, params object[] eventParams)
        {
            if (_statisticsManager == null)
                return;

            _statisticsManager.SendEventInternal(eventName, eventParams);
        }

        /// <summary>
        /// The increment runs before the milestone check, so the check sees the new count: on the
        /// third fight start fightEnterCount goes 2 to 3 and FightEnter3 is sent. With increment
        /// false the stored count is used as is, so repeating the call at the same count sends the
        /// same event again. ReachLevel has no counter and takes its level from eventParams[0].
        /// </summary>
        public static void TrySendEvent(UserStat stat, bool increment = true, params object[] eventParams)
        {
            if (_statisticsManager == null)
                return;

            if (increment) _statisticsManager.IncrementStatInternal(stat);
            _statisticsManager.TrySendEventInternal(stat, eventParams);
        }

        /// <summary>
        /// Returns the counter value after the increment, or 0 when the manager is not set, the
        /// counters are not loaded, or the stat has no counter (ReachLevel); it never sends an
        /// event.
        /// </summary>
        public static int IncrementStat(UserStat stat)
        {
            if (_statisticsManager == null)
                return 0;

            return _statisticsManager.IncrementStatInternal(stat);
        }

        public override void OnDataLoaded()
        {
            // The static reference is set here, so the static methods start working only after
            // this line has run.
            SingletonManager.Get(out _statisticsManager);

            // Both persistent objects are fetched here; IncrementStatInternal and
            // TrySendEventInternal check _userStat for null, and SendEventInternal checks
            // _userData for null.
            PersistanceManager.Get(out _userStat);
            PersistanceManager.Get(out _userData);

            Log.Info("StatisticsManager::OnDataLoaded");
        }

        /// <summary>
        /// No null or duplicate check is made; each entry is called for every event sent after it
        /// was added.
        /// </summary>
        public void RegisterAggregator(IStatistic aggregator)
        {
            _aggregators.Add(aggregator);
        }

        /// <summary>
        /// Converts each value with ToString and keeps keys as they are; a null dictionary gives
        /// null rather than an empty result, and a null value makes ToString throw.
        /// </summary>
        public Dictionary<string, string> ConvertParams(Dictionary<string, object> eventParams)
        {
            if (eventParams == null)
                return null;

            var result = new Dictionary<string, string>();
            foreach (var param in eventParams)
            {
                result.Add(param.Key, param.Value.ToString());
            }
            return result;
        }

        public string ParamsToString(Dictionary<string, string> eventParams)
        {
            // The empty check ensures at least one entry was appended, so the last character is
            // the comma and the trim below never cuts into the "params: " prefix.
            if (eventParams == null || eventParams.Count == 0)
                return string.Empty;

            // Example: {"a":"1","b":"2"} builds "params: a: 1,b: 2," and returns "params: a: 1,b:
            // 2".
            StringBuilder stringBuilder = new StringBuilder("params: ");
            foreach (var param in eventParams)
            {
                stringBuilder.AppendFormat("{0}: {1},", param.Key, param.Value);
            }

            string resultString = stringBuilder.ToString();
            // remove last ','
            resultString = resultString.Substring(0, resultString.Length - 1);

            return resultString;
        }

        /// <summary>
        /// procReady is never assigned on any path here, so every aggregator receives null as the
        /// third argument.
        /// </summary>
        private void SendEventInternal(string eventName, params object[] eventParams)
        {
            float? procReady = null;
            // Must be set before the switch, because PutParam reads the parameters from this
            // field, not from an argument.
            _eventParams = eventParams;

            // Clearing first keeps keys from the previous event out of this one, since the same
            // dictionary is reused.
            _map.Clear();
            // Added before any positional parameter, so if a PutParam key were ever "user_id" the
            // user id would win, because PutParam never overwrites.
            if (_userData != null && !string.IsNullOrEmpty(_userData.userId))
            {
                _map.Add("user_id", _userData.userId);
            }

            // The switch only decides which positional parameters become named keys; cases that
            // just break, and names with no case at all, send user_id alone and ignore
            // eventParams.
            switch (eventName)
            {
                case Event.TutorialInit:
                case Event.TutorialStep1:
                case Event.TutorialStep2:
                case Event.TutorialStep3:
                case Event.TutorialStep4:
                case Event.TutorialStep5:
                case Event.TutorialStep6:
                case Event.TutorialStep7:
                case Event.TutorialStep8:
                case Event.TutorialStep9:
                case Event.TutorialStep10:
                case Event.TutorialStep11:
                case Event.TutorialStep12:
                case Event.TutorialStep13:
                case Event.TutorialComplete:
                case Event.LobbyEnterFirst:
                    break;
                case Event.NickInput:
                    // eventParams[0] becomes "nick"; with no parameters the key is left out rather
                    // than set to null.
                    PutParam(0, "nick");
                    break;

                case Event.FightLoad1:
                case Event.FightEnter1:
                case Event.FightEnter2:
                case Event.FightEnter3:
                case Event.FightEnter4:
                case Event.FightEnter5:
                case Event.FightEnter6:
                case Event.FightEnter7:
                case Event.FightEnter8:
                case Event.FightEnter9:
                case Event.FightEnter10:
                    break;
                case Event.FightEnd1:
                case Event.FightEnd2:
                case Event.FightEnd3:
                case Event.FightEnd4:
                case Event.FightEnd5:
                case Event.FightEnd6:
                case Event.FightEnd7:
                case Event.FightEnd8:
                case Event.FightEnd9:
                case Event.FightEnd10:
                    // The first parameter is sent as "status"; the PushButtonBattleover group
                    // below does the same.
                    PutParam(0, "status");
                    break;
                case Event.PushButtonBattleover1:
                case Event.PushButtonBattleover2:
                case Event.PushButtonBattleover3:
                case Event.PushButtonBattleover4:
                case Event.PushButtonBattleover5:
                case Event.PushButtonBattleover6:
                case Event.PushButtonBattleover7:
                case Event.PushButtonBattleover8:
                case Event.PushButtonBattleover9:
                case Event.PushButtonBattleover10:
                    PutParam(0, "status");
                    break;

                case Event.Reach2Level:
                case Event.Reach3Level:
                case Event.Reach4Level:
                case Event.Reach5Level:
                case Event.Reach6Level:
                case Event.Reach7Level:
                case Event.Reach8Level:
                case Event.Reach9Level:
                case Event.Reach10Level:
                    break;

                case Event.AdViewed1:
                case Event.AdViewed2:
                case Event.AdViewed3:
                    break;

                case Event.UpgradeWeapon1:
                case Event.UpgradeWeapon2:
                case Event.UpgradeWeapon3:
                case Event.UpgradeArmor1:
                case Event.UpgradeArmor2:
                case Event.UpgradeArmor3:
                    break;

                case Event.BuyGrenades1:
                case Event.BuyGrenades2:
                case Event.BuyGrenades3:
                case Event.BuyAidKit1:
                case Event.BuyAidKit2:
                case Event.BuyAidKit3:
                case Event.BuyWeapon1:
                case Event.BuyWeapon2:
                case Event.BuyWeapon3:
                case Event.BuyWeapon4:
                case Event.BuyWeapon5:
                case Event.BuyArmor1:
                case Event.BuyAmulet1:
                    break;

                case Event.BankPurchase1:
                case Event.BankPurchase2:
                case Event.BankPurchase3:
					// The four parameters map to keys by position; with only two passed, just
					// af_content_id and af_currency are added and the others are left out.
					PutParam(0,"af_content_id");
					PutParam(1,"af_currency");
					PutParam(2,"af_receipt_id");
					PutParam(3,"af_revenue_first_buy");
                    break;
            }

            // All aggregators share the same map instance, in registration order.
            foreach (var statistic in _aggregators)
            {
				statistic.SendEvent(eventName, _map, procReady);
            }
        }

        /// <summary>
        /// Turns the current count of a stat into at most one event; counts outside the listed
        /// values send nothing, so the eleventh fight start sends no FightEnter event.
        /// </summary>
        private void TrySendEventInternal(UserStat stat, params object[] eventParams)
        {
            if (_userStat == null)
                return;

            switch (stat)
            {
                case UserStat.LobbyEnter:
                {
                    // Exactly 1 means the event fires once, on the first lobby entry after the
                    // counter was incremented from 0.
                    if (_userStat.lobbyEnterCount == 1)
                    {
                        SendEventInternal(Event.LobbyEnterFirst, eventParams);
                    }

                    break;
                }
                case UserStat.FightEnter:
                {
                    switch (_userStat.fightEnterCount)
                    {
                        case 1:
                            SendEventInternal(Event.FightEnter1, eventParams);
                            break;
                        case 2:
                            SendEventInternal(Event.FightEnter2, eventParams);
                            break;
                        case 3:
                            SendEventInternal(Event.FightEnter3, eventParams);
                            break;
                        case 4:
                            SendEventInternal(Event.FightEnter4, eventParams);
                            break;
                        case 5:
                            SendEventInternal(Event.FightEnter5, eventParams);
                            break;
                        case 6:
                            SendEventInternal(Event.FightEnter6, eventParams);
                            break;
                        case 7:
                            SendEventInternal(Event.FightEnter7, eventParams);
                            break;
                        case 8:
                            SendEventInternal(Event.FightEnter8, eventParams);
                            break;
                        case 9:
                            SendEventInternal(Event.FightEnter9, eventParams);
                            break;
                        case 10:
                            SendEventInternal(Event.FightEnter10, eventParams);
                            break;
                    }
                    break;
                }
                case UserStat.FightLoad:
                {
                    // Only counts 1 and 2 are mapped; FightLoad2 has no case in
                    // SendEventInternal's switch, so it goes out with user_id only.
                    switch (_userStat.fightLoadCount)
                    {
                        case 1:
                            SendEventInternal(Event.FightLoad1, eventParams);
                            break;
                        case 2:
                            SendEventInternal(Event.FightLoad2, eventParams);
                            break;
                    }
                    break;
                }
                case UserStat.FightEnd:
                {
                    switch (_userStat.fightEndCount)
                    {
                        case 1:
                            SendEventInternal(Event.FightEnd1, eventParams);
                            break;
                        case 2:
                            SendEventInternal(Event.FightEnd2, eventParams);
                            break;
                        case 3:
                            SendEventInternal(Event.FightEnd3, eventParams);
                            break;
                        case 4:
                            SendEventInternal(Event.FightEnd4, eventParams);
                            break;
                        case 5:
                            SendEventInternal(Event.FightEnd5, eventParams);
                            break;
                        case 6:
                            SendEventInternal(Event.FightEnd6, eventParams);
                            break;
                        case 7:
                            SendEventInternal(Event.FightEnd7, eventParams);
                            break;
                        case 8:
                            SendEventInternal(Event.FightEnd8, eventParams);
                            break;
                        case 9:
                            SendEventInternal(Event.FightEnd9, eventParams);
                            break;
                        case 10:
                            SendEventInternal(Event.FightEnd10, eventParams);
                            break;
                    }
                    break;
                }
                case UserStat.PushButtonBattleover:
                {
                    switch (_userStat.pushButtonBattleoverCount)
                    {
                        case 1:
                            SendEventInternal(Event.PushButtonBattleover1, eventParams);
                            break;
                        case 2:
                            SendEventInternal(Event.PushButtonBattleover2, eventParams);
                            break;
                        case 3:
                            SendEventInternal(Event.PushButtonBattleover3, eventParams);
                            break;
                        case 4:
                            SendEventInternal(Event.PushButtonBattleover4, eventParams);
                            break;
                        case 5:
                            SendEventInternal(Event.PushButtonBattleover5, eventParams);
                            break;
                        case 6:
                            SendEventInternal(Event.PushButtonBattleover6, eventParams);
                            break;
                        case 7:
                            SendEventInternal(Event.PushButtonBattleover7, eventParams);
                            break;
                        case 8:
                            SendEventInternal(Event.PushButtonBattleover8, eventParams);
                            break;
                        case 9:
                            SendEventInternal(Event.PushButtonBattleover9, eventParams);
                            break;
                        case 10:
                            SendEventInternal(Event.PushButtonBattleover10, eventParams);
                            break;
                    }
                    break;
                }
                case UserStat.Kit1Change:
                {
                    // The three kit "first change" events have no case in SendEventInternal's
                    // switch, so the forwarded parameters are dropped and only user_id is sent.
                    if (_userStat.kit1ChangeCount == 1)
                    {
                        SendEventInternal(Event.Kit1ChangeFirst, eventParams);
                    }

                    break;
                }
                case UserStat.Kit2Change:
                {
                    if (_userStat.kit2ChangeCount == 1)
                    {
                        SendEventInternal(Event.Kit2ChangeFirst, eventParams);
                    }

                    break;
                }
                case UserStat.Kit3Change:
                {
                    if (_userStat.kit3ChangeCount == 1)
                    {
                        SendEventInternal(Event.Kit3ChangeFirst, eventParams);
                    }

                    break;
                }
                case UserStat.ReachLevel:
                {
                    // The level comes from the first parameter, not from a counter; a missing
                    // parameter gives 0 and no event. The cast is an unboxing, so the boxed value
                    // must be an int (a long or a null entry throws).
                    var level = GetParam<int>(0, eventParams);
                    switch (level)
                    {
                        case 2:
                            // The level events are sent without the caller's parameters, so
                            // _eventParams becomes an empty array and only user_id is sent.
                            SendEventInternal(Event.Reach2Level);
                            break;
                        case 3:
                            SendEventInternal(Event.Reach3Level);
                            break;
                        case 4:
                            SendEventInternal(Event.Reach4Level);
                            break;
                        case 5:
                            SendEventInternal(Event.Reach5Level);
                            break;
                        case 6:
                            SendEventInternal(Event.Reach6Level);
                            break;
                        case 7:
                            SendEventInternal(Event.Reach7Level);
                            break;
                        case 8:
                            SendEventInternal(Event.Reach8Level);
                            break;
                        case 9:
                            SendEventInternal(Event.Reach9Level);
                            break;
                        case 10:
                            SendEventInternal(Event.Reach10Level);
                            break;
                    }
                    break;
                }
                case UserStat.AdView:
                {
                    switch (_userStat.adViewCount)
                    {
                        case 1:
                            SendEventInternal(Event.AdViewed1, eventParams);
                            break;
                        case 2:
                            SendEventInternal(Event.AdViewed2, eventParams);
                            break;
                        case 3:
                            SendEventInternal(Event.AdViewed3, eventParams);
                            break;
                    }
                    break;
                }
                case UserStat.UpgradeWeapon:
                {
                    switch (_userStat.upgradeWeaponCount)
                    {
                        case 1:
                            SendEventInternal(Event.UpgradeWeapon1, eventParams);
                            break;
                        case 2:
                            SendEventInternal(Event.UpgradeWeapon2, eventParams);
                            break;
                        case 3:
                            SendEventInternal(Event.UpgradeWeapon3, eventParams);
                            break;
                    }
                    break;
                }
                case UserStat.UpgradeArmor:
                {
                    switch (_userStat.upgradeArmorCount)
                    {
                        case 1:
                            SendEventInternal(Event.UpgradeArmor1, eventParams);
                            break;
                        case 2:
                            SendEventInternal(Event.UpgradeArmor2, eventParams);
                            break;
                        case 3:
                            SendEventInternal(Event.UpgradeArmor3, eventParams);
                            break;
                    }
                    break;
                }
                case UserStat.BuyGrenade:
                {
                    switch (_userStat.buyGrenadeCount)
                    {
                        case 1:
                            SendEventInternal(Event.BuyGrenades1, eventParams);
                            break;
                        case 2:
                            SendEventInternal(Event.BuyGrenades2, eventParams);
                            break;
                        case 3:
                            SendEventInternal(Event.BuyGrenades3, eventParams);
                            break;
                    }
                    break;
                }
                case UserStat.BuyAidKit:
                {
                    switch (_userStat.buyAidKitCount)
                    {
                        case 1:
                            SendEventInternal(Event.BuyAidKit1, eventParams);
                            break;
                        case 2:
                            SendEventInternal(Event.BuyAidKit2, eventParams);
                            break;
                        case 3:
                            SendEventInternal(Event.BuyAidKit3, eventParams);
                            break;
                    }
                    break;
                }
                case UserStat.BuyWeapon:
                {
                    switch (_userStat.buyWeaponCount)
                    {
                        case 1:
                            SendEventInternal(Event.BuyWeapon1, eventParams);
                            break;
                        case 2:
                            SendEventInternal(Event.BuyWeapon2, eventParams);
                            break;
                        case 3:
                            SendEventInternal(Event.BuyWeapon3, eventParams);
                            break;
                        case 4:
                            SendEventInternal(Event.BuyWeapon4, eventParams);
                            break;
                        case 5:
                            SendEventInternal(Event.BuyWeapon5, eventParams);
                            break;
                    }
                    break;
                }
                case UserStat.BuyArmor:
                {
                    if (_userStat.buyArmorCount == 1)
                    {
                        SendEventInternal(Event.BuyArmor1, eventParams);
                    }
                    break;
                }
                case UserStat.BuyAmulet:
                {
                    if (_userStat.buyAmuletCount == 1)
                    {
                        SendEventInternal(Event.BuyAmulet1, eventParams);
                    }
                    break;
                }
                case UserStat.BankPurchase:
                {
                    // Forwards the caller's parameters unchanged, so they must be in the content
                    // id, currency, receipt id, revenue order that SendEventInternal expects.
                    switch (_userStat.bankPurchaseCount)
                    {
                        case 1:
                            SendEventInternal(Event.BankPurchase1, eventParams);
                            break;
                        case 2:
                            SendEventInternal(Event.BankPurchase2, eventParams);
                            break;
                        case 3:
                            SendEventInternal(Event.BankPurchase3, eventParams);
                            break;
                    }
                    break;
                }
                case UserStat.LobbyEnterAfterBattle:
                {
                    var count = _userStat.lobbyEnterAfterBattleCount;

                    // The first entry (count 1) is skipped, and counts from 2 to 10 each send
                    // their own event; for example, count 3 gives the name "af_enter_lobby_3".
                    // That name has no case in SendEventInternal, so only user_id is sent.
                    if (count > 1 && count <= 10)
                    {
                        SendEventInternal(GetLobbyEnterAfterBattleEventNameWitnEnterCount(count), eventParams);
                    }
                    break;
                }
            }
        }

        private static string GetLobbyEnterAfterBattleEventNameWitnEnterCount(int enterCount)
        {
            // Appends an underscore and the count to the prefix constant, so the result is never
            // one of the named Event constants.
            return Event.LobbyEnterAfterBattle + "_" + enterCount;
        }

        /// <summary>
        /// The pre-increment makes the result the new value; FightWin and FightLose are counted
        /// here but have no milestone in TrySendEventInternal, and ReachLevel matches no case and
        /// leaves result at 0.
        /// </summary>
        private int IncrementStatInternal(UserStat stat)
        {
            if (_userStat == null)
                return 0;

            var result = 0;

            switch (stat)
            {
                case UserStat.LobbyEnter:
                {
                    result = ++_userStat.lobbyEnterCount;
                    break;
                }
                case UserStat.LobbyEnterAfterBattle:
                {
                    result = ++_userStat.lobbyEnterAfterBattleCount;
                    break;
                }
                case UserStat.FightEnter:
                {
                    result = ++_userStat.fightEnterCount;
                    break;
                }
                case UserStat.FightLoad:
                {
                    result = ++_userStat.fightLoadCount;
                    break;
                }
                case UserStat.FightEnd:
                {
                    result = ++_userStat.fightEndCount;
                    break;
                }
                case UserStat.FightWin:
                {
                    result = ++_userStat.fightWinCount;
                    break;
                }
                case UserStat.FightLose:
                {
                    result = ++_userStat.fightLoseCount;
                    break;
                }
                case UserStat.PushButtonBattleover:
                {
                    result = ++_userStat.pushButtonBattleoverCount;
                    break;
                }
                case UserStat.Kit1Change:
                {
                    result = ++_userStat.kit1ChangeCount;
                    break;
                }
                case UserStat.Kit2Change:
                {
                    result = ++_userStat.kit2ChangeCount;
                    break;
                }
                case UserStat.Kit3Change:
                {
                    result = ++_userStat.kit3ChangeCount;
                    break;
                }
                case UserStat.AdView:
                {
                    result = ++_userStat.adViewCount;
                    break;
                }
                case UserStat.UpgradeWeapon:
                {
                    result = ++_userStat.upgradeWeaponCount;
                    break;
                }
                case UserStat.UpgradeArmor:
                {
                    result = ++_userStat.upgradeArmorCount;
                    break;
                }
                case UserStat.BuyGrenade:
                {
                    result = ++_userStat.buyGrenadeCount;
                    break;
                }
                case UserStat.BuyAidKit:
                {
                    result = ++_userStat.buyAidKitCount;
                    break;
                }
                case UserStat.BuyWeapon:
                {
                    result = ++_userStat.buyWeaponCount;
                    break;
                }
                case UserStat.BuyArmor:
                {
                    result = ++_userStat.buyArmorCount;
                    break;
                }
                case UserStat.BuyAmulet:
                {
                    result = ++_userStat.buyAmuletCount;
                    break;
                }
                case UserStat.BankPurchase:
                {
                    result = ++_userStat.bankPurchaseCount;
                    break;
                }
            }

            // Saves after every call, including stats that matched no case, so a counter change is
            // persisted before any event for it is sent.
            PersistanceManager.Save(_userStat);

            return result;
        }

        /// <summary>
        /// Adds eventParams[index] under key unless the key already exists or the index is past the
        /// end of the array; a null element is still added as a null value.
        /// </summary>
        private void PutParam(int index, string key)
        {
            if(_map.ContainsKey(key)) //Do not override values
                return;

            if(_eventParams == null || _eventParams.Length <= index)
                return;

            var value = _eventParams[index];
            _map.Add(key, value);
        }

        /// <summary>
        /// Returns default(T) when the array is null or too short; otherwise it casts, which throws
        /// InvalidCastException when the boxed type is not exactly T.
        /// </summary>
        private T GetParam<T>(int index, object[] eventParams)
        {
            if(eventParams == null || eventParams.Length <= index)
                return default(T);

            return (T) eventParams[index];
        }

        #endregion

        #region Nested

        /// <summary>
        /// Every member except ReachLevel has a counter in IncrementStatInternal, and every member
        /// except FightWin and FightLose has a milestone case in TrySendEventInternal.
        /// </summary>
        public enum UserStat
        {
            LobbyEnter,
            FightEnter,
            FightLoad,
            FightEnd,
            FightWin,
            FightLose,
            PushButtonBattleover,
            Kit1Change,
            Kit2Change,
            Kit3Change,
            ReachLevel,
            AdView,
            UpgradeWeapon,
            UpgradeArmor,
            BuyGrenade,
            BuyAidKit,
            BuyWeapon,
            BuyArmor,
            BuyAmulet,
            BankPurchase,

            LobbyEnterAfterBattle
        }

        /// <summary>
        /// These names serve both as event names and as case labels in SendEventInternal; two
        /// constants sharing a value would both appear as labels there and stop the switch from
        /// compiling. Constants with no case, such as InventoryOpen, go out with user_id only when
        /// passed to SendEvent.
        /// </summary>
        public static class Event
        {
            public const string TutorialInit = "af_tutorial_init";
            public const string TutorialStep1 = "af_tutorial_1";
            public const string TutorialStep2 = "af_tutorial_2";
            public const string TutorialStep3 = "af_tutorial_3";
            public const string TutorialStep4 = "af_tutorial_4";
            public const string TutorialStep5 = "af_tutorial_5";
            public const string TutorialStep6 = "af_tutorial_6";
            public const string TutorialStep7 = "af_tutorial_7";
            public const string TutorialStep8 = "af_tutorial_8";
            public const string TutorialStep9 = "af_tutorial_9";
            public const string TutorialStep10 = "af_tutorial_10";
            public const string TutorialStep11 = "af_tutorial_11";
            public const string TutorialStep12 = "af_tutorial_12";
            public const string TutorialStep13 = "af_tutorial_13";
            public const string TutorialComplete = "af_tutorial_complete";

            public const string LobbyEnterFirst = "af_lobby_enter_first";
            /// <summary>
            /// Used as a prefix: the lobby-after-battle helper appends "_" and the entry count to
            /// build the actual event name.
            /// </summary>
            public const string LobbyEnterAfterBattle = "af_enter_lobby";
            public const string NickInput = "af_nick_input";

            public const string FightEnter1 = "af_fight_enter_1";
            public const string FightLoad1 = "af_fight_load_1";
            public const string FightEnd1 = "af_fight_end_1";
            public const string PushButtonBattleover1 = "af_push_button_battleover_1";

            public const string FightEnter2 = "af_fight_enter_2";
            public const string FightLoad2 = "af_fight_load_2";
            public const string FightEnd2 = "af_fight_end_2";
            public const string PushButtonBattleover2 = "af_push_button_battleover_2";

            public const string FightEnter3 = "af_fight_enter_3";
            public const string FightEnd3 = "af_fight_end_3";
            public const string PushButtonBattleover3 = "af_push_button_battleover_3";

            public const string FightEnter4 = "af_fight_enter_4";
            public const string FightEnd4 = "af_fight_end_4";
            public const string PushButtonBattleover4 = "af_push_button_battleover_4";

            public const string FightEnter5 = "af_fight_enter_5";
            public const string FightEnd5 = "af_fight_end_5";
            public const string PushButtonBattleover5 = "af_push_button_battleover_5";

            public const string FightEnter6 = "af_fight_enter_6";
            public const string FightEnd6 = "af_fight_end_6";
            public const string PushButtonBattleover6 = "af_push_button_battleover_6";

            public const string FightEnter7 = "af_fight_enter_7";
            public const string FightEnd7 = "af_fight_end_7";
            public const string PushButtonBattleover7 = "af_push_button_battleover_7";

            public const string FightEnter8 = "af_fight_enter_8";
            public const string FightEnd8 = "af_fight_end_8";
            public const string PushButtonBattleover8 = "af_push_button_battleover_8";

            public const string FightEnter9 = "af_fight_enter_9";
            public const string FightEnd9 = "af_fight_end_9";
            public const string PushButtonBattleover9 = "af_push_button_battleover_9";

            public const string FightEnter10 = "af_fight_enter_10";
            public const string FightEnd10 = "af_fight_end_10";
            public const string PushButtonBattleover10 = "af_push_button_battleover_10";

            public const string InventoryOpen = "af_inventory_open";

            public const string KitChangeBattle = "af_kit_change_battle";
            public const string Kit1ChangeFirst = "af_kit1_change_first";
            public const string Kit2ChangeFirst = "af_kit2_change_first";
            public const string Kit3ChangeFirst = "af_kit3_change_first";

            public const string Reach2Level = "af_2_level";
            public const string Reach3Level = "af_3_level";
            public const string Reach4Level = "af_4_level";
            public const string Reach5Level = "af_5_level";
            public const string Reach6Level = "af_6_level";
            public const string Reach7Level = "af_7_level";
            public const string Reach8Level = "af_8_level";
            public const string Reach9Level = "af_9_level";
            public const string Reach10Level = "af_10_level";

            public const string AdViewed1 = "af_content_view_1";
            public const string AdViewed2 = "af_content_view_2";
            public const string AdViewed3 = "af_content_view_3";

            public const string UpgradeWeapon1 = "af_upgrade_weapon_1";
            public const string UpgradeWeapon2 = "af_upgrade_weapon_2";
            public const string UpgradeWeapon3 = "af_upgrade_weapon_3";
            public const string UpgradeArmor1 = "af_upgrade_armor_1";
            public const string UpgradeArmor2 = "af_upgrade_armor_2";
            public const string UpgradeArmor3 = "af_upgrade_armor_3";

            public const string BuyGrenades1 = "af_buy_grenades_1";
            public const string BuyGrenades2 = "af_buy_grenades_2";
            public const string BuyGrenades3 = "af_buy_grenades_3";
            public const string BuyAidKit1 = "af_buy_aidkit_1";
            public const string BuyAidKit2 = "af_buy_aidkit_2";
            public const string BuyAidKit3 = "af_buy_aidkit_3";
            public const string BuyWeapon1 = "af_buy_weapon_1";
            public const string BuyWeapon2 = "af_buy_weapon_2";
            public const string BuyWeapon3 = "af_buy_weapon_3";
            public const string BuyWeapon4 = "af_buy_weapon_4";
            public const string BuyWeapon5 = "af_buy_weapon_5";
            public const string BuyArmor1 = "af_buy_armor_1";
            public const string BuyAmulet1 = "af_buy_amulet_1";

            public const string BankPurchase1 = "af_bank_purchase_1";
            public const string BankPurchase2 = "af_bank_purchase_2";
            public const string BankPurchase3 = "af_bank_purchase_3";

            public const string OpenSettingsWindow = "af_open_settings";
            public const string GetOutBattleViaSettings = "af_get_out_battle";
            public const string ChangingGraphicgsQuality = "af_changing_graphics";
        }

        #endregion
    }
}

namespace Game.Statistics
{
    /// <summary>
    /// Init must run before SendTutorialEvent, because the saver is fetched only there and
    /// SendTutorialEvent reads it without a null check.
    /// </summary>
    public class TutorialStatistics : ProgressStatistics
    {
        private StatisticsDataSaver statisticsDataSaver_;
        public override void Init()
        {
            base.Init();
            // Fills the saver field that the first-load check depends on.
            SingletonManager.Get<StatisticsDataSaver>(out statisticsDataSaver_);
        }

        /// <summary>
        /// Sends only while the saver reports a first load; an id of 0 from GetEventId means no
        /// event, so nothing is sent for it.
        /// </summary>
        public void SendTutorialEvent(int levelId, int promptId, float progress)
        {
            if(!statisticsDataSaver_.IsFirstLoad)
            {
                return;
            }

            var eventId = GetEventId (levelId, promptId, progress);
            if (eventId > 0)
                Send (eventId, false);
        }

        /// <summary>
        /// Returns 0 for any level other than the tutorial level. The progress values are compared
        /// exactly, so 0.0011f matches neither finger case, and promptId 0 with any other progress
        /// falls through to 0. For example, promptId 5 or 6 gives JUMP_PRESSED, which is 10.
        /// </summary>
        public int GetEventId(int levelId, int promptId, float progress)
        {
            if(levelId != global::Content.ContentMap.GameConstants.TUTORIAL_LEVEL_ID)
                return 0;

            if(promptId == 0 && progress == 0.001f)
            {
                return TutorialStatisticsEvent.FINGER_FIRST_MOVE;
            }
            else if(promptId == 0 && progress == 0.002f)
            {
                return TutorialStatisticsEvent.FINGER_SECOND_MOVE;
            }
            else if(promptId == 5 || promptId == 6)
            {
                return TutorialStatisticsEvent.JUMP_PRESSED;
            }
            else if(promptId == 126)
            {
                return TutorialStatisticsEvent.CROSSBOW_TAKEN;
            }
            else if(promptId == 127)
            {
                return TutorialStatisticsEvent.CROSSBOW_SHOOT;
            }
            else if(promptId == 23)
            {
                return TutorialStatisticsEvent.MONSTER_KILLED;
            }

            return 0;
        }
    }

    /// <summary>
    /// GetEventId returns these ids and uses 0 to mean "no event", so none of them may be 0 or
    /// SendTutorialEvent would skip it.
    /// </summary>
    public class TutorialStatisticsEvent
    {
        public const int FINGER_FIRST_MOVE = 8;
        public const int FINGER_SECOND_MOVE = 9;
        public const int JUMP_PRESSED = 10;
        public const int CROSSBOW_TAKEN = 11;
        public const int CROSSBOW_SHOOT = 12;
        public const int MONSTER_KILLED = 13;
    }
}
