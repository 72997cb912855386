using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using CraftyNetworkEngine;
using EvriNex;
using EvriNex.Gui;
using EvriNex.Models;
using EvriNex.Player;
using Game.GameStates;
using Game.Gui;
using Game.Server;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Game.Tests
{
    [Collection("PlayerLoop")]
    public class MatchTests : BootedGameTest
    {
        [Fact]
        public void MatchEndOpensTheFinalWindowWhoseHomeLeadsBackToTheLobbyWithTheRewards()
        {
            new GameObject("Executer").AddComponent<Executer>();
            BootUntil(() => SingletonManager.TryGet(out LobbyGameState _) && Label("nameLabel") != "", FirstRun);
            MyPlayerStatsModel me = SingletonManager.Get<MyPlayerManager>().model;
            int money = me.GameMoneyAmount, exp = me.ExpCurrent;

            // The lobby's fight button: a random fight, a team battle first.
            PlayerLoop.Execute("click pvpButton", TextWriter.Null);
            Until(() => SingletonManager.TryGet(out IndianaPvpManager pvp) && pvp.IsBattleStage(out _), 30);
            Assert.Equal(GameModeTypes.TEAM_DEATHMATCH, MultiPlayerDataStorage.gameMode);

            // The player's weapon hits the opponent, sent as the weapon loop sends it, until it falls.
            PlayerStatsModel opponent = SingletonManager.Get<PlayerModelsHolder>().models.Values.Single(m => !m.IsMyPlayer);
            while (!opponent.IsDead)
            {
                SingletonManager.Get<IPVPOnline>().SendHit(new List<KeyValuePair<PlayerStatsModel, bool>> { new KeyValuePair<PlayerStatsModel, bool>(opponent, false) }, false, false);
                PlayerLoop.Execute("frames 10", TextWriter.Null);
            }
            Assert.Equal(Localisations.Get("UI_Message_Kill"), Label("killLabel"));
            Assert.Equal("1", Label("tfMyTeamScore"));
            Assert.DoesNotContain("/cpMyTeamScore:", Dump());

            // The match's time is up: the final window opens with the teams' table.
            Until(() => WindowsManagerShortcut.instance.FrontWindow is UIFinalBattleWindow, 80);
            string kills = me.KillFragsCount.ToString();
            Assert.NotEqual("0", kills);
            Assert.Equal((me.nickname, kills, kills), (Label("blueGrid/00/nick"), Label("blueGrid/00/kills"), Label("blueGrid/00/scores")));
            Assert.Equal(opponent.nickname, Label("redGrid/00/nick"));
            Assert.Equal(opponent.KillFragsCount.ToString(), Label("redTotalValue"));
            // The rewards of the kills: the island's exp for each score point and the money of the score.
            int rewardExp = me.reward_exp;
            Assert.Equal(10 * me.KillFragsCount, rewardExp);
            var reward = Assert.Single(me.reward_bonus_items);
            Assert.Equal(("MONEY", 2), (reward.typeId, reward.value));
            // Its reward tab: the exp reaches level 2, so the reward button comes first.
            PlayerLoop.Execute("click nextTabButton", TextWriter.Null);
            Until(() => Dump().Contains("rewardRow/getRewardButton"), 30);
            // It sends the exp to the server and opens the league window of the new level; closing
            // it brings the final window's buttons beside the rewards (the exp's at the new level).
            PlayerLoop.Execute("click getRewardButton", TextWriter.Null);
            Until(() => WindowsManagerShortcut.instance.FrontWindow is LeagueWindow, 10);
            Assert.Equal("2", Label("UpNewLeagueLabel"));
            PlayerLoop.Execute("click UILeagueWindow/closeTrigger", TextWriter.Null);
            Until(() => Dump().Contains("homeRow/homeButton"), 10);
            Assert.Equal("2", Label("exp(Clone)/levelCurrent"));
            Assert.Contains(Dump().Split('\n'), l => l.Contains("/bonusUnpacker/") && l.TrimEnd('\r').EndsWith("/value: +" + reward.value2));

            // Home: the lobby, the final window gone, the rewards in the player's exp and money.
            PlayerLoop.Execute("click homeButton", TextWriter.Null);
            Until(() => SingletonManager.TryGet(out LobbyGameState _) && me.GameMoneyAmount != money, 30);
            // The match's score reaches the data's rateScoresNeed: the rate-me window asks.
            Until(() => WindowsManagerShortcut.instance.FrontWindow is RateMeWindowProject, 10);
            PlayerLoop.Execute("click closeOutsideButton", TextWriter.Null);
            Until(() => !WindowsManagerShortcut.instance.AnyWindowIsOpen, 10);
            // Asked again, the fifth star is the top rating: the server gives its rateBonusId crystals,
            // and the window closes to the store link of the platform's build.
            int crystals = me.CrystalsAmount;
            int rateCrystals = EvriNex.Content.GameEngineContentMap.BonusItems.Values
                .Where(b => b.bonus_id == global::Content.ContentMap.ProjectSettings.rateBonusId && b.type_id == "MONEY" && b.value == 1).Sum(b => b.value2);
            SingletonManager.Get<RateMeManager>().Rate();
            PlayerLoop.Execute("click starsButtons/star5", TextWriter.Null);
            Until(() => !WindowsManagerShortcut.instance.AnyWindowIsOpen && me.CrystalsAmount != crystals, 10);
            Assert.Equal(crystals + rateCrystals, me.CrystalsAmount);
            Assert.Equal(SingletonManager.Get<SolleTo.Content.ContentManager>().VersionInfo.builds.Single(b => b.pf == CompileConstants.PLATFORM).url, Application.lastOpenedURL);
            // The new level's money and its bonus (shown in the league window) come with the match's.
            var level2 = CraftyMultiplayerEngine.MultiplayerContentMap.ExpLevels[2];
            int levelMoney = level2.money2 + EvriNex.Content.GameEngineContentMap.BonusItems.Values
                .Where(b => b.bonus_id == level2.bonus_id && b.type_id == "MONEY" && b.value == 2).Sum(b => b.value2);
            Assert.Equal(money + reward.value2 + levelMoney, me.GameMoneyAmount);
            Assert.Equal(exp + rewardExp, me.ExpCurrent);
            Assert.Equal("2", Label("levelLabel"));
        }

        // Frames at the player's pace (the match runs on the servers' clock) until arrived holds,
        // for at most the given seconds.
        private static void Until(Func<bool> arrived, int seconds)
        {
            var clock = Stopwatch.StartNew();
            while (!arrived() && clock.Elapsed.TotalSeconds < seconds)
            {
                PlayerLoop.Execute("frames 30", TextWriter.Null);
            }
            Assert.True(arrived());
        }
    }
}
