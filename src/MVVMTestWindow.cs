/*
 * Test window that binds UI widgets to two view models. Typing sets MyTestViewModel's Name, which
 * the bound label shows. The add and remove buttons change btnList, whose OnAdd and OnRemoveAt
 * events clone or destroy item objects. UIViewStyleViewModel changes recolor the window background
 * and set the font size of every text under it. The view models are added in the constructor, and
 * InitView wires everything once UIObject exists.
 */
using System.Collections.Generic;
using UnityEngine;
using SELBETO;
using UnityEngine.UI;

public class MVVMTestWindow : SELBETO.UI.UIViewBase
{
    private Text nameText;
    private InputField inputField;
    private Button addButton;
    private Button removeButton;
    private GameObject imagePanel;

    private int index;

    private MyTestViewModel testViewModel;
    private UIViewStyleViewModel viewStyleViewModel;

    /// <summary>
    /// Clones are kept in the same order as btnList, so a list index also finds its GameObject
    /// here.
    /// </summary>
    private List<GameObject> buttonList = new List<GameObject>();
    private Image windowBg;

    public MVVMTestWindow()
    {
        Debug.Log("aaadsad");

        testViewModel = ViewModelBinder.Add<MyTestViewModel>();
        viewStyleViewModel = ViewModelBinder.Add<UIViewStyleViewModel>();
    }

    public override void InitView()
    {
        base.InitView();

        windowBg = UIObject.GetComponent<Image>();
        nameText = Util.FindChildTrans(UIObject, "UIName/Name").GetComponent<Text>();
        inputField = Util.FindChildTrans(UIObject, "Input/InputField").GetComponent<InputField>();
        addButton = Util.FindChildTrans(UIObject, "Buttons/AddButton").GetComponent<Button>();
        removeButton = Util.FindChildTrans(UIObject, "Buttons/RemoveButton").GetComponent<Button>();
        imagePanel = Util.FindChildTrans(UIObject, "ShowWindow/Image").gameObject;

        addButton.onClick.AddListener(() =>
        {
            // Labels step by five: 按钮5, 按钮10, and so on.
            index += 5;
            testViewModel.btnList.Add("按钮" + index);
        });

        removeButton.onClick.AddListener(() =>
        {
            // Removes the oldest entry only while more than three remain, so this button never
            // takes the list below three.
            if(testViewModel.btnList.Count > 3)
            {
                testViewModel.btnList.RemoveAt(0);
            }
        });

        inputField.onValueChanged.AddListener(o =>
        {
            testViewModel.Name.Value = o;
        });

        testViewModel.Bind<string>(nameof(testViewModel.Name), OnNamePropertyValueChanged);

        testViewModel.btnList.OnAdd += AddButton;
        testViewModel.btnList.OnRemoveAt += RemoveButton;

        viewStyleViewModel.Bind<Color>(nameof(viewStyleViewModel.WindowBgColor), (o, n) =>
        {
            windowBg.color = n;
        });

        // Applies the current color right away so the background matches before any change
        // arrives.
        windowBg.color = viewStyleViewModel.GetPropertyValue<Color>(nameof(viewStyleViewModel.WindowBgColor)).Value;

        viewStyleViewModel.Bind<int>(nameof(viewStyleViewModel.ButtonTextMiddleSize), ChangeFontSize);

        viewStyleViewModel.Bind<Color>(nameof(viewStyleViewModel.WindowBgColor), (o, n) => { });
    }

    private void OnNamePropertyValueChanged(string oldValue, string newValue)
    {
        string text = newValue.ToString();
        nameText.text = text;
    }

    private void AddButton(string _name)
    {
        // imagePanel serves as a template: each clone goes under its parent at the origin with
        // unit scale and is switched on.
        GameObject go = GameObject.Instantiate(imagePanel);
        go.GetComponentInChildren<Text>().text = _name;
        go.transform.SetParent(imagePanel.transform.parent);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.SetActive(true);
        buttonList.Add(go);
    }

    private void RemoveButton(int _index)
    {
        // Destroys the clone at the same index as the removed list entry, then drops it so both
        // lists stay aligned.
        GameObject.Destroy(buttonList[_index]);
        buttonList.RemoveAt(_index);
    }

    private void ChangeFontSize(int oldValue, int newValue)
    {
        // Includes texts in the cloned items present at the time of the change.
        Text[] texts = UIObject.GetComponentsInChildren<Text>();

        for(int i = 0; i < texts.Length; i++)
        {
            texts[i].fontSize = newValue;
        }
    }
}
