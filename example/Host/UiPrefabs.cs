// The example host (it plays Unity's part): the UI prefab assets that the battle scene's views point at: the
// button that ChoiceViewController and DebugToolViewController copy, the ability detail popup, the status effect
// view, the consumable slot view, the damage zone value view with its popup and the debug tools' panel.
using BeastBreaker.Battle.Consumables;
using BeastBreaker.DamageZones;
using BeastBreaker.DebugTools;
using BeastBreaker.Player.Ability;
using BeastBreaker.Player.StatusEffects;
using BeastBreaker.Resources;
using BeastBreaker.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Vo;

namespace BeastBreaker.Example.Host
{
    /// <summary>
    /// Holds one prefab of each kind the battle scene's views are given; the debug tools' panel
    /// gets the very button instance stored in button, not a copy of it.
    /// </summary>
    public class UiPrefabs
    {
        public Button button;
        public PlayerAbilityDetailView abilityDetail;
        public StatusEffectView statusEffectView;
        public ConsumableSlotView consumableSlotView;
        public DamageZoneValueView zoneValueView;
        public DebugToolViewController debugTools;

        /// <summary>
        /// Each prefab is built once; only BuildDebugTools depends on an earlier step, since it
        /// takes prefabs.button, which would still be null if that call moved above BuildButton.
        /// </summary>
        public static UiPrefabs Build()
        {
            var prefabs = new UiPrefabs();
            prefabs.button = BuildButton();
            prefabs.abilityDetail = BuildAbilityDetail();
            prefabs.statusEffectView = BuildStatusEffectView();
            prefabs.consumableSlotView = BuildConsumableSlotView();
            prefabs.zoneValueView = BuildZoneValueView();
            prefabs.debugTools = BuildDebugTools(prefabs.button);
            return prefabs;
        }

        /// <summary>
        /// A 300 by 36 root with an Image and a Button, and a text child of the same size as its
        /// caption.
        /// </summary>
        private static Button BuildButton()
        {
            Ui ui = Ui.Prefab;
            GameObject root = ui.Root("Button", true);
            root.GetComponent<RectTransform>().sizeDelta = new Vector2(300f, 36f);
            root.AddComponent<Image>();
            Button button = root.AddComponent<Button>();
            // The caption takes no raycasts, so it does not catch the pointer over the button;
            // ViewPrinter later names a button by the first non-empty text beneath it, which is
            // this one.
            ui.Text("Label", root.transform, 0f, 0f, 300f, 36f).raycastTarget = false;
            return button;
        }

        /// <summary>
        /// The popup an ability view shows while hovered: title, effect and impact texts with links.
        /// </summary>
        private static PlayerAbilityDetailView BuildAbilityDetail()
        {
            Ui ui = Ui.Prefab;
            GameObject root = ui.Root("AbilityDetailPopup", true);
            root.GetComponent<RectTransform>().sizeDelta = new Vector2(360f, 240f);
            // The popup's background takes no raycasts, so the popup itself does not catch the
            // pointer.
            root.AddComponent<Image>().raycastTarget = false;
            HoverPopup hoverPopup = root.AddComponent<HoverPopup>();
            hoverPopup.attachDirection = HoverPopup.AttachDirection.TopAttach;
            PlayerAbilityDetailView view = root.AddComponent<PlayerAbilityDetailView>();

            // The y offsets 100, 30 and -70 stack the title, the effect container and the movement
            // container from top to bottom of the 240-high root.
            view.titleBG = ui.Image("TitleBG", root.transform, 0f, 100f, 360f, 40f, false);
            view.title = ui.Text("Title", view.titleBG.transform, 0f, 0f, 360f, 40f);
            view.title.raycastTarget = false;

            view.effectContainer = ui.Rect("Effect", root.transform, 0f, 30f, 360f, 90f).gameObject;
            view.effectDescription = HoverText(ui, "EffectDescription", view.effectContainer.transform);

            view.movementContainer = ui.Rect("Movement", root.transform, 0f, -70f, 360f, 100f).gameObject;
            // Inside the movement container the duration line sits at y 35, above the impact text
            // that HoverText places at y -10.
            view.durationText = ui.Text("Duration", view.movementContainer.transform, 0f, 35f, 360f, 30f);
            view.durationText.raycastTarget = false;
            view.impactDescription = HoverText(ui, "ImpactDescription", view.movementContainer.transform);

            // The offsets 180 and 120 are half of the root's 360 by 240 size, so these zero-size
            // rects mark the middles of its right and top edges when offsets are taken from the
            // centre.
            view.hoverAttachPointRight = ui.Rect("AttachRight", root.transform, 180f, 0f, 0f, 0f);
            view.hoverAttachPointTop = ui.Rect("AttachTop", root.transform, 0f, 120f, 0f, 0f);
            // A popup for a linked ability is another one of these.
            view.abilityPopupPrefab = view;
            return view;
        }

        /// <summary>
        /// Every caller gets the same 360 by 70 box at y -10 inside the parent, so the effect,
        /// impact and zone descriptions sit alike in their containers; the HoverText points back at
        /// the text it wraps.
        /// </summary>
        private static HoverText HoverText(Ui ui, string name, Transform parent)
        {
            TextMeshProUGUI text = ui.Text(name, parent, 0f, -10f, 360f, 70f);
            HoverText hoverText = text.gameObject.AddComponent<HoverText>();
            hoverText.textField = text;
            return hoverText;
        }

        /// <summary>
        /// A 60 by 60 square filled by the icon, with the value display offset by (20, -20) over
        /// it; the value's text takes no raycasts.
        /// </summary>
        private static StatusEffectView BuildStatusEffectView()
        {
            Ui ui = Ui.Prefab;
            GameObject root = ui.Root("StatusEffectView", true);
            root.GetComponent<RectTransform>().sizeDelta = new Vector2(60f, 60f);
            StatusEffectView view = root.AddComponent<StatusEffectView>();
            view.icon = ui.Image("Icon", root.transform, 0f, 0f, 60f, 60f);
            view.valueView = ui.ResourceView("Value", root.transform, 20f, -20f, 30f, 20f, false);
            view.valueView.text.raycastTarget = false;
            return view;
        }

        /// <summary>
        /// The Image, the Button and the view share the root, so the slot's Image is what the
        /// pointer hits for the button.
        /// </summary>
        private static ConsumableSlotView BuildConsumableSlotView()
        {
            Ui ui = Ui.Prefab;
            GameObject root = ui.Root("ConsumableSlot", true);
            root.GetComponent<RectTransform>().sizeDelta = new Vector2(60f, 60f);
            root.AddComponent<Image>();
            Button button = root.AddComponent<Button>();
            ConsumableSlotView view = root.AddComponent<ConsumableSlotView>();
            Image icon = ui.Image("Icon", root.transform, 0f, 0f, 50f, 50f, false);
            ResourceView uses = ui.ResourceView("Uses", root.transform, 20f, -20f, 30f, 20f, false);
            uses.text.raycastTarget = false;
            // The view's icon, usesView and button are handed to Ui.SetField by name, so these
            // strings must keep matching ConsumableSlotView's field names if those are renamed.
            Ui.SetField(view, "icon", icon);
            Ui.SetField(view, "usesView", uses);
            Ui.SetField(view, "button", button);
            return view;
        }

        /// <summary>
        /// A damage zone's value (pattern, icon, magnitude) and the detail popup it shows while hovered.
        /// </summary>
        private static DamageZoneValueView BuildZoneValueView()
        {
            Ui ui = Ui.Prefab;
            // The detail popup is built first as its own root, so the value view below can keep
            // its DamageZoneDetailView as popupPrefab.
            GameObject popup = ui.Root("ZoneDetailPopup", true);
            popup.GetComponent<RectTransform>().sizeDelta = new Vector2(360f, 120f);
            // Its HoverPopup keeps its default attach direction, where the ability popup sets
            // TopAttach.
            popup.AddComponent<HoverPopup>();
            DamageZoneDetailView detail = popup.AddComponent<DamageZoneDetailView>();
            detail.title = ui.Text("Title", popup.transform, 0f, 40f, 360f, 40f);
            detail.icon = ui.Image("Icon", popup.transform, -160f, 40f, 40f, 40f, false);
            detail.description = HoverText(ui, "Description", popup.transform);

            GameObject root = ui.Root("ZoneValue", true);
            root.GetComponent<RectTransform>().sizeDelta = new Vector2(80f, 80f);
            DamageZoneValueView view = root.AddComponent<DamageZoneValueView>();
            // The root's own Image is the background behind the 60 by 60 icon and the magnitude
            // display offset by (20, -20).
            view.background = root.AddComponent<Image>();
            view.icon = ui.Image("Icon", root.transform, 0f, 0f, 60f, 60f, false);
            view.magnitudeView = ui.ResourceView("Magnitude", root.transform, 20f, -20f, 30f, 20f, false);
            view.magnitudeView.text.raycastTarget = false;
            view.popupPrefab = detail;
            // The popup attaches to the value's root itself rather than to a zero-size child rect
            // as in the ability popup.
            view.hoverAttachPoint = root.transform;
            return view;
        }

        /// <summary>
        /// The debug tools' panel (BattleDebugTools makes one under itself): the tools' buttons, a popup of choice
        /// buttons and a popup with a number field and its OK button; on the left of the screen.
        /// </summary>
        private static DebugToolViewController BuildDebugTools(Button buttonPrefab)
        {
            Ui ui = Ui.Prefab;
            GameObject root = ui.Root("DebugToolViewController", true);
            RectTransform rootRect = root.GetComponent<RectTransform>();
            rootRect.sizeDelta = new Vector2(340f, 1000f);
            rootRect.localPosition = new Vector3(-780f, 0f, 0f);
            DebugToolViewController view = root.AddComponent<DebugToolViewController>();
            view.buttonPrefab = buttonPrefab;
            // The tools' area sits at y 250 in the 1000-high panel; the choice and value popups
            // below both sit at y -250, on the same spot, sharing the space under the tools.
            view.toolButtonContainer = ui.Rect("Tools", root.transform, 0f, 250f, 340f, 480f);

            Image choicePopup = ui.Image("ChoicePopup", root.transform, 0f, -250f, 340f, 300f);
            view.choicePopup = choicePopup.gameObject;
            view.choiceButtonContainer = ui.Rect("Choices", choicePopup.transform, 0f, 0f, 340f, 300f);

            Image valuePopup = ui.Image("ValuePopup", root.transform, 0f, -250f, 340f, 120f);
            view.valuePopup = valuePopup.gameObject;
            // The prompt is always the fixed word "Value".
            ui.Text("Prompt", valuePopup.transform, 0f, 40f, 340f, 30f, "Value").raycastTarget = false;
            Image field = ui.Image("ValueField", valuePopup.transform, 0f, 0f, 300f, 36f);
            // The input field is added on the ValueField image object; its OK button sits 40 below
            // it.
            view.valueField = field.gameObject.AddComponent<TMP_InputField>();
            view.valueConfirmButton = ui.Button("OK", valuePopup.transform, 0f, -40f, 120f, 36f, "OK");
            return view;
        }
    }
}
