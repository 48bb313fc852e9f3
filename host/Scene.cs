// What the Unity editor would have wired into the scene, as blank placeholders: the canvas with the
// panels that GameController names, the prefabs with the components and children that the scripts
// look up on their copies, sprites, fonts and colours. Loading it adds GameController, as the
// engine does when the scene starts.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class Scene
    {
        /// <summary>
        /// Holder of every prefab copy the helpers build, set in Load before any helper runs,
        /// because TextPrefab, ImagePrefab and the other prefab helpers parent their objects to it.
        /// </summary>
        private static Transform prefabs;
        /// <summary>
        /// TextChild gives every Text this font, so it must be created before the first prefab or
        /// panel text is made; a Text built earlier would get null.
        /// </summary>
        private static Font font;

        /// <summary>
        /// Builds the canvas and panels, the prefab holder, then the controller with every field
        /// filled, and only at the end activates the controller's object. Each call makes new
        /// objects and repoints both static fields at the new holder and font.
        /// </summary>
        public static GameController Load()
        {
            GameObject canvasObj = new GameObject("Canvas");
            canvasObj.AddComponent<Canvas>();
            Transform canvas = canvasObj.transform;

            // Prefabs are assets, not scene objects: they sit under an inactive holder so that none
            // of their scripts runs.
            GameObject holder = new GameObject("Prefabs");
            holder.SetActive(false);
            prefabs = holder.transform;
            font = new Font("Placeholder Font");

            // The controller's object stays inactive while the fields below are filled, so in the
            // Unity model its Awake and OnEnable run only at the activation at the end, with every
            // reference already set.
            GameObject controllerObj = new GameObject("GameController");
            controllerObj.SetActive(false);
            GameController controller = controllerObj.AddComponent<GameController>();

            controller.setupPanel = Panel("setupPanel", canvas);
            controller.questionsPanel = Panel("questionsPanel", canvas);
            controller.gameplayPanel = Panel("gameplayPanel", canvas);
            controller.statsPanel = Panel("statsPanel", canvas);
            controller.pregamePanel = Panel("pregamePanel", canvas);
            controller.settingsPanel = Panel("settingsPanel", canvas);
            controller.teamSetupPanel = Panel("teamSetupPanel", canvas);
            controller.twitchSetupPanel = Panel("twitchSetupPanel", canvas);
            controller.wordsSummaryPanel = Panel("wordsSummaryPanel", canvas);
            controller.statsSummaryPanel = Panel("statsSummaryPanel", canvas);
            controller.dictionariesPanel = Panel("dictionariesPanel", canvas);
            controller.dialogBoxPanel = Panel("dialogBoxPanel", canvas);
            // The five settings sub-panels are children of settingsPanel, not of the canvas, and
            // are listed in this order.
            controller.settingsPanels = new List<GameObject>();
            foreach (string name in new[] { "gameplaySettingsPanel", "effectsSettingsPanel", "graphicsSettingsPanel", "resolutionSettingsPanel", "scoringSettingsPanel" })
            {
                controller.settingsPanels.Add(Panel(name, controller.settingsPanel.transform));
            }

            // The plain button has only its Text child; the toggle button also gets a Square
            // child, made ahead of the Text.
            controller.buttonPrefab = ButtonPrefab("Button", false);
            controller.toggleButtonPrefab = ButtonPrefab("ToggleButton", true);
            controller.infoLabelTextPrefab = TextPrefab("InfoLabelText");
            controller.imagePrefab = ImagePrefab("Image", false);
            controller.submittedAnswerPrefab = ImagePrefab("SubmittedAnswer", true);
            controller.genericCellPrefab = ImagePrefab("GenericCell", true);
            controller.togglePrefab = TogglePrefab();
            controller.dropdownPrefab = DropdownPrefab();
            controller.inputFieldPrefab = InputFieldPrefab();
            controller.sliderPrefab = SliderPrefab();
            controller.questionPanelPrefabNew = QuestionPanelPrefab("QuestionPanelNew");
            // The question label is the QuestionLabel component on the question panel prefab
            // itself, not a separate object.
            controller.questionLabelPrefab = controller.questionPanelPrefabNew.GetComponent<QuestionLabel>();
            controller.scrollViewPrefab = ScrollViewPrefab();
            controller.scrollableTextPrefab = ScrollableTextPrefab();

            controller.checkSprite = new Sprite { name = "Check" };
            controller.checkboxBorderSprite = new Sprite { name = "CheckboxBorder" };
            controller.radioSprite = new Sprite { name = "Radio" };
            controller.radioButtonBorderSprite = new Sprite { name = "RadioButtonBorder" };
            controller.logoSprite = new Sprite { name = "Logo", rect = new Rect(0, 0, 512, 128) };
            controller.gameFont = font;

            // QuestionLabel.SetAnswersRemaining uses the first colour when more than one answer is
            // left and the second otherwise: 3 remaining gives index 0, 1 or 0 remaining gives
            // index 1.
            controller.answersRemainingColors = new[] { new Color(0.85f, 0.65f, 0.1f), new Color(0.1f, 0.1f, 0.12f) };
            controller.submittedAnswerColors = new[] { new Color(0.2f, 0.6f, 0.2f), new Color(0.7f, 0.2f, 0.2f), new Color(0.5f, 0.5f, 0.5f), new Color(0.3f, 0.4f, 0.8f), new Color(0.8f, 0.6f, 0.2f) };
            // QuestionLabel reads only the first two: in dark mode entry 0 colours its text and
            // entry 1 its background, and light mode swaps them.
            controller.uiColors = new[]
            {
                new Color(0.95f, 0.95f, 0.95f), new Color(0.1f, 0.1f, 0.12f), new Color(0.5f, 0.5f, 0.5f), new Color(0.3f, 0.3f, 0.3f),
                new Color(0.8f, 0.8f, 0.85f), new Color(0.2f, 0.2f, 0.25f), new Color(0.95f, 0.4f, 0.3f), new Color(0.7f, 0.15f, 0.1f),
                new Color(0.4f, 0.9f, 0.5f), new Color(0.1f, 0.5f, 0.2f),
            };
            controller.buttonColors = new[]
            {
                new Color(0.9f, 0.9f, 0.9f), new Color(0.2f, 0.2f, 0.24f), new Color(0.85f, 0.5f, 0.45f),
                new Color(0.55f, 0.15f, 0.12f), new Color(0.5f, 0.8f, 0.55f), new Color(0.15f, 0.4f, 0.2f),
            };
            controller.alertColor = new Color(0.9f, 0.1f, 0.1f);

            // Activated only now that every field above is set.
            controllerObj.SetActive(true);
            return controller;
        }

        /// <summary>
        /// The one place objects are parented; every panel, child and prefab goes through here.
        /// </summary>
        private static GameObject Make(string name, Transform parent)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent);
            return go;
        }

        /// <summary>
        /// A panel is an Image with a UIElement on the same object, parented to the canvas or, for
        /// settings sub-panels, to settingsPanel.
        /// </summary>
        private static GameObject Panel(string name, Transform parent)
        {
            GameObject panel = Make(name, parent);
            panel.AddComponent<Image>();
            panel.AddComponent<UIElement>();
            return panel;
        }

        /// <summary>
        /// Also adds a UIElement next to the Text, and reads the static font, so Load must set that
        /// font first.
        /// </summary>
        private static Text TextChild(string name, Transform parent)
        {
            GameObject go = Make(name, parent);
            Text text = go.AddComponent<Text>();
            text.font = font;
            go.AddComponent<UIElement>();
            return text;
        }

        /// <summary>
        /// Unlike ImagePrefab, adds no UIElement; used for inner parts such as backgrounds, arrows
        /// and borders.
        /// </summary>
        private static Image ImageChild(string name, Transform parent) => Make(name, parent).AddComponent<Image>();

        private static Text TextPrefab(string name) => TextChild(name, prefabs);

        /// <summary>
        /// With withText a child named Text is added under the image, as the submitted answer and
        /// generic cell prefabs use.
        /// </summary>
        private static Image ImagePrefab(string name, bool withText)
        {
            Image image = ImageChild(name, prefabs);
            image.gameObject.AddComponent<UIElement>();
            if (withText) TextChild("Text", image.transform);
            return image;
        }

        /// <summary>A button with its label; a toggle button also has the square it slides.</summary>
        private static Button ButtonPrefab(string name, bool withSquare)
        {
            Image image = ImageChild(name, prefabs);
            Button button = image.gameObject.AddComponent<Button>();
            button.targetGraphic = image;
            image.gameObject.AddComponent<UIElement>();
            if (withSquare) ImageChild("Square", image.transform);
            TextChild("Text", image.transform);
            return button;
        }

        /// <summary>
        /// The checkmark sits under the background, and Toggle.graphic is the image Unity shows or
        /// hides with the on state. The root carries the toggle's two controllers but no Image of
        /// its own.
        /// </summary>
        private static Toggle TogglePrefab()
        {
            GameObject go = Make("Toggle", prefabs);
            Toggle toggle = go.AddComponent<Toggle>();
            go.AddComponent<ToggleController>();
            go.AddComponent<SetupFieldController>();
            Image background = ImageChild("Background", go.transform);
            toggle.targetGraphic = background;
            toggle.graphic = ImageChild("Checkmark", background.transform);
            TextChild("Label", go.transform);
            return toggle;
        }

        /// <summary>
        /// The Label child is the dropdown's caption, the text Unity sets to the chosen option.
        /// </summary>
        private static Dropdown DropdownPrefab()
        {
            Image image = ImageChild("Dropdown", prefabs);
            Dropdown dropdown = image.gameObject.AddComponent<Dropdown>();
            dropdown.targetGraphic = image;
            image.gameObject.AddComponent<UIElement>();
            image.gameObject.AddComponent<DropdownController>();
            image.gameObject.AddComponent<SetupFieldController>();
            dropdown.captionText = TextChild("Label", image.transform);
            ImageChild("Arrow", image.transform);
            return dropdown;
        }

        /// <summary>
        /// InputFieldController.InitPlaceholderText reads the Placeholder's Text through
        /// InputField.placeholder and this root's UIElement for the screen height, so both must be
        /// on this prefab or that call fails.
        /// </summary>
        private static InputField InputFieldPrefab()
        {
            Image image = ImageChild("InputField", prefabs);
            InputField field = image.gameObject.AddComponent<InputField>();
            field.targetGraphic = image;
            image.gameObject.AddComponent<UIElement>();
            image.gameObject.AddComponent<SetupFieldController>();
            image.gameObject.AddComponent<InputFieldController>();
            field.placeholder = TextChild("Placeholder", image.transform);
            field.textComponent = TextChild("Text", image.transform);
            return field;
        }

        /// <summary>
        /// The handle image is the slider's target graphic; background and fill are plain sibling
        /// images.
        /// </summary>
        private static Slider SliderPrefab()
        {
            GameObject go = Make("Slider", prefabs);
            Slider slider = go.AddComponent<Slider>();
            go.AddComponent<UIElement>();
            ImageChild("Background", go.transform);
            ImageChild("Fill", go.transform);
            slider.targetGraphic = ImageChild("Handle", go.transform);
            return slider;
        }

        /// <summary>A scroll view: viewport, content and a vertical scrollbar.</summary>
        private static ScrollRect ScrollRectPrefab(string name, out Transform content)
        {
            // Shared by both scroll prefabs: it hands back the Content transform so each caller
            // can add its own layout group and children there.
            Image image = ImageChild(name, prefabs);
            ScrollRect scrollRect = image.gameObject.AddComponent<ScrollRect>();
            GameObject viewport = Make("Viewport", image.transform);
            viewport.AddComponent<Image>();
            content = Make("Content", viewport.transform).transform;
            scrollRect.content = (RectTransform)content;
            GameObject scrollbar = Make("Scrollbar Vertical", image.transform);
            scrollRect.verticalScrollbar = scrollbar.AddComponent<Scrollbar>();
            return scrollRect;
        }

        /// <summary>
        /// A GridLayoutGroup on the content lays its children out as grid cells.
        /// </summary>
        private static ScrollRect ScrollViewPrefab()
        {
            ScrollRect scrollRect = ScrollRectPrefab("ScrollView", out Transform content);
            scrollRect.gameObject.AddComponent<ScrollViewController>();
            content.gameObject.AddComponent<GridLayoutGroup>();
            return scrollRect;
        }

        /// <summary>
        /// The content holds a single Text under a VerticalLayoutGroup, so the text stacks at the
        /// top of the scroll area.
        /// </summary>
        private static ScrollRect ScrollableTextPrefab()
        {
            ScrollRect scrollRect = ScrollRectPrefab("ScrollableText", out Transform content);
            scrollRect.gameObject.AddComponent<ScrollableTextController>();
            content.gameObject.AddComponent<VerticalLayoutGroup>();
            TextChild("Text", content);
            return scrollRect;
        }

        /// <summary>The question tile: background, alphagram, answers-remaining count and total, border.</summary>
        private static GameObject QuestionPanelPrefab(string name)
        {
            // Children are made back to front: Unity UI draws later siblings on top, so each text
            // covers its background image and the border covers everything.
            GameObject go = Make(name, prefabs);
            QuestionLabel label = go.AddComponent<QuestionLabel>();
            // QuestionLabel.Init fetches QuestionPanelEffects with GetComponent on its own object,
            // so both must sit on the same root.
            go.AddComponent<QuestionPanelEffects>();
            label.alphagramBackgroundImage = ImageChild("AlphagramBackground", go.transform);
            label.alphagramLabel = TextChild("Alphagram", go.transform);
            label.answersRemainingBackgroundImage = ImageChild("AnswersRemainingBackground", go.transform);
            label.answersRemainingLabel = TextChild("AnswersRemaining", go.transform);
            label.totalAnswersLabel = TextChild("TotalAnswers", go.transform);
            label.borderImage = ImageChild("Border", go.transform);
            return go;
        }
    }
}
