/*
 * Shows one exchange code and its server-checked state, and lets the player copy it. SetCode
 * stores and displays the code and asks NetManager to check it. OnExchangeCodeCheck receives the
 * numeric result, records it as CodeState, switches the state markers and raises ValidCodeEvent or
 * InvalidCodeEvent. CodeType and Index are only stored so the owner can read them back.
 */
using UnityEngine;

public class ExchangeCodeItem : MonoBehaviour
{

    public UILabel label;

    public GameObject newGet;

    public GameObject used;

    public GameObject copyButton;

    public GameObject invalid;

    private string strCode;

    private CashPrizeType codeType;

    private int index;

    /// <summary>
    /// Stays -1 until the first check result arrives. After that it holds the last result,
    /// including values the switch does not handle.
    /// </summary>
    private int codeState = -1;



    public int CodeState
    {
        get { return codeState; }
    }

    public CashPrizeType CodeType
    {
        get { return codeType; }
        set { this.codeType = value; }
    }

    public int Index
    {
        get { return index; }
        set { this.index = value; }
    }

    public void UpdateCodeState()
    {
        NetManager.Instance.SpinCodeCheck(strCode, OnExchangeCodeCheck);
    }

    public void SetCode(string code)
    {
        label.text = code;
        strCode = code;
        UpdateCodeState();
    }

    public delegate void EventHandler(ExchangeCodeItem sender);

    public event EventHandler ValidCodeEvent;

    public event EventHandler InvalidCodeEvent;

    void OnExchangeCodeCheck(int result)
    {
        codeState = result;
        // Result 0 shows the new marker and the copy button and counts as valid. 1, 2 and 4 show
        // the invalid marker, and 3 shows the used marker. Results 1 to 4 all raise
        // InvalidCodeEvent, and any other value leaves the markers as they were.
        switch (result)
        {
            case 0: // new add
                used.SetActive(false);
                copyButton.SetActive(true);
                newGet.SetActive(true);
                invalid.SetActive(false);
                if (ValidCodeEvent != null)
                {
                    ValidCodeEvent(this);
                }
                break;
            case 1: // invalid
            case 2: // error1
            case 4: // error2
                used.SetActive(false);
                newGet.SetActive(false);
                copyButton.SetActive(false);
                invalid.SetActive(true);
                if (InvalidCodeEvent != null)
                {
                    InvalidCodeEvent(this);
                }
                break;
            case 3: // has used
                used.SetActive(true);
                newGet.SetActive(false);
                copyButton.SetActive(false);
                invalid.SetActive(false);
                if (InvalidCodeEvent != null)
                {
                    InvalidCodeEvent(this);
                }
                break;
            default:
                break;
        }
    }

    public void OnCopyButtonClicked()
    {
        // TextEditor puts the label text on the system clipboard, and a confirmation tip is shown
        // afterwards.
        TextEditor textEditor = new TextEditor();
        textEditor.content = new GUIContent(label.text);
        textEditor.OnFocus();
        textEditor.Copy();
        Tooltip.Instance.ShowEasyTip(Words.contentCopied);
    }
}
