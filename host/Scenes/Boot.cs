// Scenes "Boot" (the persistent managers, then "Intro") and "Intro" (the loading screen, then "Game"), and the
// options screen with its camera, which the Game scene's menu holds.
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The persistent managers; the Game scene holds them too, so a run that begins there has them.</summary>
        public static void Managers()
        {
            // In the order their Awakes need: MainManager loads the texts in LanguageManager's language.
            Kit.Obj("InputManager").AddComponent<InputManager>();
            // Two text files, English then German, the same order as the LanguageManager entries
            // below.
            Kit.Set(Kit.Obj("TextsManager").AddComponent<TextsManager>(), "file_languages",
                new[] { Kit.Text("Texts_English.xml"), Kit.Text("Texts_German.xml") });
            // Each supported system language is paired with its switch code, "en" and "de".
            Kit.Obj("LanguageManager").AddComponent<LanguageManager>().language = new[]
            {
                new LanguageManager.LanguageParameters { SupportedLanguage = SystemLanguage.English, SwitchLanguageCode = "en" },
                new LanguageManager.LanguageParameters { SupportedLanguage = SystemLanguage.German, SwitchLanguageCode = "de" }
            };
            // All three AudioSources sit on the SoundManager object: music with a 180 s clip,
            // ambience with a 60 s clip and an sfx source with no clip of its own.
            GameObject sound = Kit.Obj("SoundManager");
            SoundManager soundManager = sound.AddComponent<SoundManager>();
            Kit.Set(soundManager, "musicSource", Source(sound, new AudioClip("music", 180f)));
            Kit.Set(soundManager, "sfxAmbienceSource", Source(sound, new AudioClip("ambience", 60f)));
            Kit.Set(soundManager, "sfxSource", Source(sound, null));
            // Twelve one-second clips, named "sfx0" to "sfx11".
            AudioClip[] sfx = new AudioClip[12];
            for (int i = 0; i < sfx.Length; i++) sfx[i] = new AudioClip("sfx" + i, 1f);
            Kit.Set(soundManager, "sfxClips", sfx);
            // The missions the Game scene ships (1-4); after the last one the game goes on to its random missions
            Kit.Set(Kit.Obj("CharacterManager").AddComponent<CharacterManager>(), "missionsCount", 4);

            // Three of the four fade prefabs are plain black fades; only FadePictureInAndOut also
            // gets a picture and a final message.
            MainManager main = Kit.Obj("MainManager").AddComponent<MainManager>();
            main.fadeInPrefab = Fade("FadeIn", false);
            main.fadeInThenOutPrefab = Fade("FadeInThenOut", false);
            main.fadeInQuickThenSlowOutPrefab = Fade("FadeInQuickThenSlowOut", false);
            main.fadePictureInAndOut = Fade("FadePictureInAndOut", true);

            string[] achievements = new string[20];
            // Names start at 1, so the twenty entries run from "Trophy1" to "Trophy20".
            for (int i = 0; i < achievements.Length; i++) achievements[i] = "Trophy" + (i + 1);
            Kit.Obj("TrophyManager").AddComponent<TrophyManager.TrophyManager>().Achievements = achievements;
        }

        static AudioSource Source(GameObject go, AudioClip clip)
        {
            AudioSource source = go.AddComponent<AudioSource>();
            // playOnAwake is off, so nothing plays when the source is added; the clip may be null.
            source.playOnAwake = false;
            source.clip = clip;
            return source;
        }

        /// <summary>A fade prefab: a black full-screen image (and for picture fades the picture and a final message).</summary>
        static GameObject Fade(string name, bool picture)
        {
            GameObject prefab = Kit.Prefab(name);
            // Every fade prefab is tagged "fade".
            prefab.tag = "fade";
            FadeScene fade = prefab.AddComponent<FadeScene>();
            Image black = Kit.UIObj("Black", prefab.transform).AddComponent<Image>();
            // The black image starts fully transparent (alpha 0), so nothing is covered until
            // FadeScene changes its colour.
            black.color = new Color(0f, 0f, 0f, 0f);
            Kit.Set(fade, "fadeImage", black);
            if (picture)
            {
                Kit.Set(fade, "pictureImage", Kit.UIObj("Picture", prefab.transform).AddComponent<Image>());
                GameObject message = Kit.UIObj("FinalMessage", prefab.transform);
                // The final message starts hidden.
                message.SetActive(false);
                Kit.Set(fade, "finalMessage", message);
            }
            return prefab;
        }

        /// <summary>
        /// The options screen (OptionsMenu, closed until its button opens it) under the Game scene's menu, and the
        /// anti-aliasing of the given camera (which has a Camera).
        /// </summary>
        public static void OptionsUI(Transform parent, GameObject camera)
        {
            // The post-process layer and view-distance components go on the given camera, not on
            // the panel.
            camera.AddComponent<PostProcessLayer>();
            camera.AddComponent<CameraViewDistance>();
            GameObject panel = Kit.UIObj("OptionsMenu", parent);
            // The panel starts inactive, so the options screen is closed until Button_OptionsMenu
            // opens it.
            panel.SetActive(false);
            OptionsMenu menu = panel.AddComponent<OptionsMenu>();
            menu.ResolutionText = Label("ResolutionText", panel.transform);
            menu.FullscreenText = Label("FullscreenText", panel.transform);
            menu.QualityLevelText = Label("QualityLevelText", panel.transform);
            menu.AntialiasingLevelText = Label("AntialiasingLevelText", panel.transform);
            GameObject dropdown = Kit.UIObj("Dropdown", panel.transform);
            menu.dropdown = dropdown.AddComponent<Dropdown>();
            // The dropdown's caption is a Text child named "Label".
            menu.dropdown.captionText = Label("Label", dropdown.transform);
            // Each button calls the OptionsMenu method of the same setting; the names are what the
            // input file's "button NAME" command looks for.
            UIButton("Button_Resolution", panel.transform, menu.SetResolution);
            UIButton("Button_Fullscreen", panel.transform, menu.SetFullscreen);
            UIButton("Button_Quality", panel.transform, menu.SetQuality);
            UIButton("Button_Antialiasing", panel.transform, menu.SetAntialiasingLevel);
            UIButton("Button_Apply", panel.transform, menu.ApplySettings);
            Backbutton back = panel.AddComponent<Backbutton>();
            back.Returnbutton = UIButton("Button_Back", panel.transform, () => panel.SetActive(false));
            // The opener sits under the parent, not the panel, so it stays active and pressable
            // while the panel is closed; the back button inside the panel closes it.
            back.HighlightButton = UIButton("Button_OptionsMenu", parent, () => panel.SetActive(true));
        }

        static Text Label(string name, Transform parent)
        {
            return Kit.UIObj(name, parent).AddComponent<Text>();
        }

        static Button UIButton(string name, Transform parent, UnityEngine.Events.UnityAction onClick)
        {
            Button button = Kit.UIObj(name, parent).AddComponent<Button>();
            button.onClick.AddListener(onClick);
            return button;
        }

        static void BuildBoot()
        {
            // Managers come first, then the asset bundle loaders, and FirstLoadScene moves on to
            // the Intro scene.
            Managers();
            Kit.Obj("AssetBundleBootloader").AddComponent<AssetBundleBootloader>();
            Kit.Obj("AssetBundleLoader").AddComponent<AssetBundleLoader>();
            Kit.Set(Kit.Obj("FirstLoadScene").AddComponent<FirstLoadScene>(), "nextScene", "Intro");
        }

        static void BuildIntro()
        {
            Kit.Obj("SceneIntro").AddComponent<SceneIntro>();
            Transform screen = Kit.UIObj("LoadingScreen").transform;
            GameObject fill = Kit.UIObj("LoadingFill", screen);
            fill.AddComponent<Image>();
            // loadingtext sits on the fill image and writes both the Percent and Message texts;
            // the bar fills at speed 0.5 and the spinner turns at 5.
            loadingtext loading = fill.AddComponent<loadingtext>();
            loading.text = Kit.UIObj("Percent", screen).AddComponent<Text>();
            loading.textNormal = Kit.UIObj("Message", screen).AddComponent<Text>();
            GameObject bar = Kit.UIObj("LoadingBar", screen);
            bar.AddComponent<Image>();
            bar.AddComponent<loadingbar>().speed = 0.5f;
            GameObject spinner = Kit.UIObj("Spinner", screen);
            spinner.AddComponent<Image>();
            spinner.AddComponent<simplerotate>().rotateSpeed = 5f;
        }
    }
}
