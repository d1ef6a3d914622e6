/*
 * Relabels the group selection buttons for the language Initialize stored in Main.Language,
 * setting the font and text of the TextGroup child on each of six buttons.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GroupManager : MonoBehaviour {

  // Use this for initialization
  void Start () 
   {
     // Only Japanese is handled; any other language keeps the texts and fonts already in the
     // scene.
     switch(Main.Language)
     {
      case "Japanese":
         // Main.fontJP is loaded in Initialize.Start only for Japanese, so this relies on that
         // scene having run first in the session.
         GameObject.Find("ButtonGroup_001/TextGroup").GetComponent<Text>().font=Main.fontJP;
         GameObject.Find("ButtonGroup_002/TextGroup").GetComponent<Text>().font=Main.fontJP;
         GameObject.Find("ButtonGroup_003/TextGroup").GetComponent<Text>().font=Main.fontJP;
         GameObject.Find("ButtonGroup_004/TextGroup").GetComponent<Text>().font=Main.fontJP;
         GameObject.Find("ButtonGroup_USER/TextGroup").GetComponent<Text>().font=Main.fontJP;
         GameObject.Find("ButtonGroup_Editor/TextGroup").GetComponent<Text>().font=Main.fontJP;
         
         GameObject.Find("ButtonGroup_001/TextGroup").GetComponent<Text>().text="エピソード １";
         GameObject.Find("ButtonGroup_002/TextGroup").GetComponent<Text>().text="エピソード ２";
         GameObject.Find("ButtonGroup_003/TextGroup").GetComponent<Text>().text="エピソード ３";
         GameObject.Find("ButtonGroup_004/TextGroup").GetComponent<Text>().text="エピソード ４";
         GameObject.Find("ButtonGroup_USER/TextGroup").GetComponent<Text>().text="みんなが作ったステージ";
         GameObject.Find("ButtonGroup_Editor/TextGroup").GetComponent<Text>().text="ステージを作ってみよう";
          break;
    }
  }

  // Update is called once per frame
    void Update () 
   {
   }
}
