/*
 * Redirects the UI's shared reference font to the font for the current language. A prefab loaded
 * from Resources under "DefaultFontHolder" holds a reference font, a default font and a Chinese
 * font, and setting the reference font's replacement makes text bound to it draw with the chosen
 * font. A bundle route is also present. It maps a language code to an id and looks up a font atlas
 * entry. It then queues a bundle load with the files manager and queues a task that builds a font
 * from the loaded bundle, which becomes the default font's replacement.
 */
using UnityEngine;
using EvriNex.Player;
using EvriNex;
using SolleTo.Infrastructure.FileSystem;
using SolleTo.Utils;
using SolleTo.Infrastructure;
using EvriNex.Content;
using EvriNex.Gui;

public class FontAtlasManager : PermanentSingleton
{
    /// <summary>
    /// Filled by SingletonManager.Get only when a bundle load starts, so it is null before then.
    /// </summary>
    private FilesManager _filesManager;
    
    /// <summary>
    /// The comparison is exact, so only the string "zh" selects the Chinese font and every other
    /// value, including null, gets the default one.
    /// </summary>
    public override void OnDataLoaded() 
    {
        if (Localisations.lang == "zh")
        {
            SwitchFontToZh();
        }
        else
        {
            SwitchToDefault();
        }

    }

    private void SwitchToDefault()
    {
        GameObject defaultHolderOb = Resources.Load<GameObject>("DefaultFontHolder");
        DefaultFontHolder defaultHolder = defaultHolderOb.GetComponent<DefaultFontHolder>();
        defaultHolder.ReferenceFont.replacement = defaultHolder.DefaultFont;
    }
    
    private void SwitchFontToZh()
    {
        GameObject defaultHolderOb = Resources.Load<GameObject>("DefaultFontHolder");
        DefaultFontHolder defaultHolder = defaultHolderOb.GetComponent<DefaultFontHolder>();
        defaultHolder.ReferenceFont.replacement = defaultHolder.ChineseFont;
    }
    
    /// <summary>
    /// When the language has no id or the content map has no atlas entry for that id, this logs an
    /// error and loads nothing.
    /// </summary>
    private void SwitchFontAtlasFromBundle(string lang) {
        if (!Localisations.LangMap.ContainsKey(lang))
        {
            Log.Error("LangMap not contains {0}", lang);
            return;
        }
        int lang_id = Localisations.LangMap[lang];
        if (GameEngineContentMap.FontAtlases == null || !GameEngineContentMap.FontAtlases.ContainsKey(lang_id))
        {
            Log.Error("FontAtlases is null or without data for {0} lang_id", lang_id);
            return;
        }
        FontAtlasEntries cont = GameEngineContentMap.FontAtlases[lang_id];
        string bundle_path = cont.GetFullBundlePath();
        Log.Error("Loading font bundle {0}", bundle_path);
        SingletonManager.Get<FilesManager>(out _filesManager);
        // AssignFontReference reads loadedAssetBundle from this same FileHolder, so the queued
        // task needs to run after the load task has filled it.
        FileHolder fontBundleFile = _filesManager.AddLoadBundleTask(bundle_path, null, true, true);
        QueueManager queue = SingletonManager.Get<QueueManager>();
        queue.AddTask(() => { AssignFontReference(fontBundleFile); }, null);

    }

    private void AssignFontReference(FileHolder fontBundleFile)
    {
        string[] ts = fontBundleFile.loadedAssetBundle.GetAllAssetNames();
        UIAtlas atlas = null;
        UIFont font = null;
        Material fontMat = null;
        Texture fontTex = null;
        // Each asset is tried as a GameObject first, taking the first UIFont and then the first
        // UIAtlas. Assets that are not GameObjects are tried as a Material, then as a Texture.
        // Only the first of each kind is kept, and a GameObject carrying both components supplies
        // only the font.
        foreach (var t in ts)
        {
            GameObject gameObject = fontBundleFile.loadedAssetBundle.LoadAsset<GameObject>(t);
            if (gameObject != null)
            {
                if (font == null)
                {
                    font = gameObject.GetComponent<UIFont>();
                    if (font != null)
                    {
                        continue;
                    }
                }
                if (atlas == null)
                {
                    atlas = gameObject.GetComponent<UIAtlas>();
                    if (atlas != null)
                    {
                        continue;
                    }
                }
            }
            else
            {
                if (fontMat == null)
                {
                    fontMat = fontBundleFile.loadedAssetBundle.LoadAsset<Material>(t);
                    if (fontMat != null)
                    {
                        continue;
                    }
                }
                if (fontTex == null)
                {
                    fontTex = fontBundleFile.loadedAssetBundle.LoadAsset<Texture>(t);
                    if (fontTex != null)
                    {
                        continue;
                    }
                }
            }
        }
        // The pieces are chained only when all four were found: the texture goes into the
        // material, the material into the atlas and the atlas into the font. Otherwise no font
        // reference changes.
        if (atlas != null && font != null && fontMat != null && fontTex != null)
        {
            fontMat.mainTexture = fontTex;
            atlas.spriteMaterial = fontMat;
            font.atlas = atlas;
            GameObject defaultHolderOb = Resources.Load<GameObject>("DefaultFontHolder");
            DefaultFontHolder defaultHolder = defaultHolderOb.GetComponent<DefaultFontHolder>();
            defaultHolder.DefaultFont.replacement = font;
        }
        else
        {
            Log.Error("UIFont not found in bundle");
        }
    }
}
