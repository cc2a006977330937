/*
 * Shows a random line from TipsText.txt in the package path when Init is called. If ReadFile
 * returns null or empty, tips keeps its ten empty slots and the Text is given a null entry.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


public class TipsText : MonoBehaviour {

    private Text text;

	void Start () {
		
	}

    string TipsFile = "TipsText.txt";
    string[] tips = new string[10];

    public void Init() {
        text = gameObject.GetComponent<Text>();

        LoadText();

        // The integer Random.Range excludes its upper bound, so index is always a valid position
        // in tips.
        int index = Random.Range(0,tips.Length);

        text.text = tips[index];
    }
	
  	void Update () {
	}

    void LoadText()
    {
        string locTipsText = FileMgr.Inst.ReadFile(PathMgr.Inst.PkgPath + TipsFile);
        if (!string.IsNullOrEmpty(locTipsText))
        {
            // Splitting on both '\r' and '\n' and dropping empty entries handles either line
            // ending and skips blank lines.
            tips = locTipsText.Split(new[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
