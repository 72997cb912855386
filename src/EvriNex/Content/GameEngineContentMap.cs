/*
 * Loads every engine content table into static fields when Deserialize is called. Five settings
 * tables become single objects through FillSettings. LangTexts becomes a dictionary keyed by
 * string through ReadString, and every other table becomes a dictionary keyed by int through
 * ReadInt. Since the fields are static, all code reads the same tables, and each call to
 * Deserialize replaces them with new objects.
 */
using SolleTo.Content;
using System.Collections.Generic;
using UnityEngine;
namespace EvriNex.Content
{
    public partial class GameEngineContentMap : ContentMapBase
    {
        /// <summary>
        /// These single settings objects and the dictionaries below stay null until Deserialize has
        /// run.
        /// </summary>
        public static ClientSettingsEntries ClientSettings;
        public static CraftSettingsEntries CraftSettings;
        public static PlayerSettingsEntries PlayerSettings;
        public static SoundSettingsEntries SoundSettings;
        public static EngineConstantsEntries EngineConstants;
        public static Dictionary<int, AnimationsEntries> Animations;
        public static Dictionary<int, ArtikulsEntries> Artikuls;
        public static Dictionary<int, ArtikulModelsEntries> ArtikulModels;
        public static Dictionary<int, BonusItemsEntries> BonusItems;
        public static Dictionary<int, FxEntries> Fx;
        public static Dictionary<int, MobsEntries> Mobs;
        public static Dictionary<int, NicknamesEntries> Nicknames;
        public static Dictionary<int, ShopItemsEntries> ShopItems;
        public static Dictionary<int, SkinsEntries> Skins;
        public static Dictionary<string, LangTextsEntries> LangTexts;
        public static Dictionary<int, FxAtlasesEntries> FxAtlases;
        public static Dictionary<int, SkillAnimationEntries> SkillFXs;
        public static Dictionary<int, MaterialsEntries> Materials;
        public static Dictionary<int, FontAtlasEntries> FontAtlases;

        public override void Deserialize()
        {
            // Runs before any GameEngineContentKeys field is read in the lines below, so the table
            // keys are set up before they are used.
            GameEngineContentKeys.Deserialize();
            // FillSettings returns one typed object per settings table, not a dictionary.
            ClientSettings = FillSettings<ClientSettingsEntries>(GameEngineContentKeys.client_settings);
            CraftSettings = FillSettings<CraftSettingsEntries>(GameEngineContentKeys.craft_settings);
            PlayerSettings = FillSettings<PlayerSettingsEntries>(GameEngineContentKeys.player_settings);
            SoundSettings = FillSettings<SoundSettingsEntries>(GameEngineContentKeys.sound_settings);
            EngineConstants = FillSettings<EngineConstantsEntries>(GameEngineContentKeys.engine_constants);
            Animations = ReadInt<AnimationsEntries>(GameEngineContentKeys.animations);
            Artikuls = ReadInt<ArtikulsEntries>(GameEngineContentKeys.artikuls);
            ArtikulModels = ReadInt<ArtikulModelsEntries>(GameEngineContentKeys.artikul_models);
            BonusItems = ReadInt<BonusItemsEntries>(GameEngineContentKeys.bonus_items);
            Fx = ReadInt<FxEntries>(GameEngineContentKeys.fx);
            Mobs = ReadInt<MobsEntries>(GameEngineContentKeys.mobs);
            Nicknames = ReadInt<NicknamesEntries>(GameEngineContentKeys.nicknames);
            ShopItems = ReadInt<ShopItemsEntries>(GameEngineContentKeys.shop_items);
            Skins = ReadInt<SkinsEntries>(GameEngineContentKeys.skins);
            // LangTexts is the only table read with ReadString, which matches LangTextsEntries
            // setting stringKey from a string id instead of intKey.
            LangTexts = ReadString<LangTextsEntries>(GameEngineContentKeys.lang_texts);
            FxAtlases = ReadInt<FxAtlasesEntries>(GameEngineContentKeys.fx_atlases);
            // The field is named SkillFXs, but it holds SkillAnimationEntries read from the
            // skillsFX key.
            SkillFXs = ReadInt<SkillAnimationEntries>(GameEngineContentKeys.skillsFX);
            Materials = ReadInt<MaterialsEntries>(GameEngineContentKeys.materials);
            FontAtlases = ReadInt<FontAtlasEntries>(GameEngineContentKeys.font_atlases);

            // Called after all tables are assigned, so base logic runs once the static fields are
            // filled.
            base.Deserialize();
        }
    }
}
