// Stand-in for the game's UI: the UI manager (g.ui) and the screens the mod reads or patches, each
// with the child paths and fields that the mod uses. Nothing is drawn. An install in the game builds
// against the game's Assembly-CSharp instead.
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Il2CppSystem.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public enum UIType { TextInfo, PotmonList, MartialRealize, CheckPopup, Loading, NPCSearch, SkyTip }

/// <summary>Opens one screen of each UIType at a time; the screen of UIType X is the class UIX.</summary>
public class UIMgr
{
    private readonly System.Collections.Generic.Dictionary<UIType, UIBase> uis = new System.Collections.Generic.Dictionary<UIType, UIBase>();

    public T CreateUI<T>(UIType type) where T : UIBase
    {
        var ui = (T)new GameObject(type.ToString()).AddComponent(typeof(UIMgr).Assembly.GetType("UI" + type));
        uis[type] = ui;
        return ui;
    }

    public T OpenUI<T>(UIType type) where T : UIBase => GetUI<T>(type) ?? CreateUI<T>(type);
    public void OpenUI(UIType type) => OpenUI<UIBase>(type);
    public T GetUI<T>(UIType type) where T : UIBase => uis.TryGetValue(type, out UIBase ui) ? (T)ui : null;

    public void CloseUI(UIType type, bool isAnim = true)
    {
        if (uis.TryGetValue(type, out UIBase ui))
        {
            CloseUI(ui);
        }
    }

    public void CloseUI(UIBase ui)
    {
        ui.DestroyUI();
        foreach (var type in uis.Keys.Where(x => uis[x] == ui).ToList())
        {
            uis.Remove(type);
        }
    }

    /// <summary>Keeps a screen made only to copy from; the stand-in has nothing to keep.</summary>
    public void AddTempUI(UIBase ui) { }
}

internal static class UIBuild
{
    /// <summary>Finds or makes each object of the path "a/b/c" below parent and returns the last.</summary>
    public static GameObject Child(Transform parent, string path)
    {
        foreach (var name in path.Split('/'))
        {
            Transform child = parent.Find(name);
            if (child == null)
            {
                child = new GameObject(name).transform;
                child.SetParent(parent);
            }
            parent = child;
        }
        return parent.gameObject;
    }
}

public class UIBase : MonoBehaviour
{
    public virtual void DestroyUI() => gameObject.SetActive(false);
}

public class UIEventListener : MonoBehaviour
{
    public Il2CppSystem.Action onMouseEnterCall;
    public Il2CppSystem.Action onMouseExitCall;
    public void OnPointerEnter() => onMouseEnterCall?.Invoke();
}

public class UITargetSizeDelta : MonoBehaviour
{
    public RectTransform rect;
    public bool isTargetX;
    public Vector2Int minSize;
}

public class UITextInfo : UIBase
{
    public TextMeshProUGUI ptextInfo;
    public Text textTitle;
    public Transform goButtonRoot;

    protected internal override void Awake()
    {
        UIBuild.Child(transform, "Root").AddComponent<UITargetSizeDelta>();
        GameObject text = UIBuild.Child(transform, "Root/ptextInfo");
        ptextInfo = text.AddComponent<TextMeshProUGUI>();
        text.AddComponent<ContentSizeFitter>();
        textTitle = UIBuild.Child(transform, "textTitle").AddComponent<Text>();
        goButtonRoot = UIBuild.Child(transform, "goButtonRoot").transform;
    }

    /// <summary>The title, the text, and a button for each entry, named by its text, running its call.</summary>
    public void InitData(string title, string text, List<DataStruct<string, string, Il2CppSystem.Action>> buttons)
    {
        textTitle.text = title;
        ptextInfo.text = text;
        foreach (var button in buttons)
        {
            GameObject gameObject = UIBuild.Child(goButtonRoot, button.t1);
            gameObject.AddComponent<Text>().text = button.t1;
            gameObject.AddComponent<Button>().onClick.AddListener(new Action(button.t3.Invoke));
        }
    }
}

public class UICheckPopup : UIBase
{
    public Text textTitle;
    public Text textContent;
    public Button btnOK;
    public Button btnCancel;

    protected internal override void Awake()
    {
        textTitle = UIBuild.Child(transform, "textTitle").AddComponent<Text>();
        textContent = UIBuild.Child(transform, "textContent").AddComponent<Text>();
        btnOK = UIBuild.Child(transform, "btnOK").AddComponent<Button>();
        btnCancel = UIBuild.Child(transform, "btnCancel").AddComponent<Button>();
    }

    /// <summary>buttonType 1 shows OK alone, 2 OK and Cancel; a button runs its call and closes the popup.</summary>
    public void InitData(string title, string content, int buttonType, Il2CppSystem.Action okCall, Il2CppSystem.Action cancelCall)
    {
        textTitle.text = title;
        textContent.text = content;
        btnCancel.gameObject.SetActive(buttonType == 2);
        btnOK.onClick.RemoveAllListeners();
        btnCancel.onClick.RemoveAllListeners();
        btnOK.onClick.AddListener(new Action(() => { okCall?.Invoke(); g.ui.CloseUI(this); }));
        btnCancel.onClick.AddListener(new Action(() => { cancelCall?.Invoke(); g.ui.CloseUI(this); }));
    }
}

public class UILoading : UIBase
{
    public string text;
    public void InitData(string text) => this.text = text;
}

public class UISkyTip : UIBase
{
    public string text;
    public void InitData(string text) => this.text = text;
}

public class UINPCSearch : UIBase
{
    public List<WorldUnitBase> units;

    /// <summary>A row for each unit, showing its name.</summary>
    public void OnUpdateList()
    {
        for (int i = 0; i < units.Count; i++)
        {
            UIBuild.Child(transform, "item" + i).AddComponent<Text>().text = units[i].data.unitData.propertyData.GetName();
        }
    }
}

public class UIPotmonList : UIBase
{
    protected internal override void Awake()
    {
        Transform root = UIBuild.Child(transform, "Group:Potmon/G:goMask/Root/Scroll View/View/G:goStateRoot").transform;
        for (int i = 0; i < 5; i++)
        {
            GameObject button = UIBuild.Child(root, $"item{i}/Button");
            button.AddComponent<Button>();
            UIBuild.Child(button.transform, "Icon");
            UIBuild.Child(button.transform, "Text").AddComponent<Text>();
        }
    }
}

public class UIMartialRealize : UIBase
{
    public Toggle tglHoldPrefix;

    protected internal override void Awake()
    {
        GameObject toggle = UIBuild.Child(transform, "G:tglHoldPrefix");
        tglHoldPrefix = toggle.AddComponent<Toggle>();
        toggle.AddComponent<UIEventListener>();
        toggle.AddComponent<LayoutElement>();
        UIBuild.Child(toggle.transform, "G:textHoldPrefix").AddComponent<Text>();
    }
}

public class UINPCUnitInfoListItem : MonoBehaviour
{
    public Button btnFind;
    public List<WorldUnitBase> units = new List<WorldUnitBase>();

    protected internal override void Awake() => btnFind = UIBuild.Child(transform, "btnFind").AddComponent<Button>();

    public List<WorldUnitBase> GetUnits() => new List<WorldUnitBase>(units);

    /// <summary>The game's order: highest grade first.</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SortUnit(List<WorldUnitBase> units)
    {
        var sorted = units.OrderByDescending(x => x.data.unitData.propertyData.gradeID).ToList();
        for (int i = 0; i < units.Count; i++)
        {
            units[i] = sorted[i];
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateUI() => SortUnit(units);
}

public class UINPCInfoPreview : UIBase
{
    public int unitID;
    /// <summary>Rows 0 (name) to 4 (grade), each with a label and value/Text.</summary>
    public GameObject goInfoRoot;

    protected internal override void Awake()
    {
        goInfoRoot = UIBuild.Child(transform, "goInfoRoot");
        for (int i = 0; i < 5; i++)
        {
            UIBuild.Child(goInfoRoot.transform, $"row{i}/label");
            UIBuild.Child(goInfoRoot.transform, $"row{i}/value/Text").AddComponent<Text>();
        }
    }

    /// <summary>The game places the preview beside the pointer; nothing is drawn here.</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdatePosi() { }
}

public class UIPropSelectCount : UIBase
{
    public int costPropID;
    public int oneCost;
    public int maxCount;
    public int selectCount;

    public void SetSelectCount(int count) => selectCount = count;

    /// <summary>The game redraws the count here; nothing is drawn here.</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateCountUI() { }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void DestroyUI() => base.DestroyUI();
}

public class UICreatePlayerProperty : UIBase
{
    public int luckCount = 3;
    public List<ConfRoleCreateFeatureItem> randomLuck = new List<ConfRoleCreateFeatureItem>();
    public List<WorldUnitLuckBase> selectLuck = new List<WorldUnitLuckBase>();

    /// <summary>Rerolls the born lucks; the picks are dropped.</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void RandomProperty()
    {
        randomLuck = g.conf.roleCreateFeature.RandomItems(1, luckCount);
        selectLuck.Clear();
    }
}

public class UICreatePlayer
{
    public WorldUnitData playerData = new WorldUnitData();
}

public class UICreatePlayerFacade : UIBase
{
    public UICreatePlayer createPlayer = new UICreatePlayer();
    public List<FacadeItemData> manDressItems = new List<FacadeItemData>();
    public List<FacadeItemData> womanDressItems = new List<FacadeItemData>();
    /// <summary>A row for each dress item, its name in text.</summary>
    public GameObject goItemRoot;

    protected internal override void Awake() => goItemRoot = UIBuild.Child(transform, "goItemRoot");

    /// <summary>The looks step opens on the dress items of the player's sex.</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Init()
    {
        var items = createPlayer.playerData.unitData.propertyData.sex == UnitSexType.Woman ? womanDressItems : manDressItems;
        for (int i = 0; i < items.Count; i++)
        {
            UIBuild.Child(goItemRoot.transform, $"item{i}/text").AddComponent<Text>().text = GameTool.LS(items[i].value?.name);
        }
    }

    /// <summary>The player leaves the looks step.</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void DestroyUI() => base.DestroyUI();

    public class FacadeItemData
    {
        public int index;
        public List<FacadeValue> values = new List<FacadeValue>();
        public FacadeValue value => index >= 0 && index < values.Count ? values[index] : null;
    }

    /// <summary>One option of a dress item; name is the item's.</summary>
    public class FacadeValue
    {
        public string name;
        public int beauty;
    }
}
