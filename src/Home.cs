/*
 * Gates the home screen behind a serial-number registration kept in PlayerPrefs under
 * IsRegistered. Start makes sure the key exists, then shows either the register panel or the title
 * and content. A confirmed serial is upper-cased, has 0 replaced by O, and is matched against a
 * JSON list loaded from Resources; a match stores 1 in PlayerPrefs, and the outcome is shown on
 * panel_Result until OnConfirm closes it. The help and test-page buttons swap the title and
 * content for the help panel and back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// JsonUtility needs the Serializable attribute and a public field whose name matches the JSON key
/// serialList.
/// </summary>
[System.Serializable]
public class SerialNumberData
{
   public string[] serialList;
}

//Coloring : Script
public class Home : MonoBehaviour
{
    public GameObject panel_Title;//Coloring : Title Panel

    public GameObject panel_HelpPage;//Coloring : HelpPage Panel
    
    public GameObject panel_Register;//Coloring : Register Panel
    public GameObject panel_Top;
    public GameObject panel_Input;
    public GameObject panel_Result;

    public GameObject obj_Content;

    /// <summary>
    /// Stored in PlayerPrefs as its int value; GetInt's default of 0 equals UNREGIST, so a missing
    /// key reads as unregistered.
    /// </summary>
    public enum RegistValues {
		UNREGIST = 0,
		REGIST = 1
	}
    
    bool help_onclick = false;
    
    /// <summary>
    /// Outcome of the last serial check; OnConfirm reads it to decide whether to leave the register
    /// screen.
    /// </summary>
    SearchResult result = SearchResult.RESULT_NONE;
	public enum SearchResult {
		RESULT_NONE = -1,
		RESULT_FOUND = 0,
		RESULT_NOT_FOUND,
		RESULT_INPUT_ERROR
	}

    #region Coloring : ================  Default Script Flow  ================
    void Start()
    {
        SetInitValues();

        if (PlayerPrefs.GetInt("IsRegistered", 0) == (int)RegistValues.UNREGIST)
        {
            panel_Title.SetActive(false);
            obj_Content.SetActive(false);

            panel_Register.SetActive(true);
        }
        else
        {
            panel_Title.SetActive(true);
            obj_Content.SetActive(true);
            
            panel_Register.SetActive(false);
        }
    }
    
	public void SetInitValues()
	{
		if(!PlayerPrefs.HasKey("IsRegistered"))
        {
			PlayerPrefs.SetInt("IsRegistered", (int)RegistValues.UNREGIST);
        }
	}

    void Update()
    {
       
    }
    #endregion
    
    #region Coloring : ================  Register Button  ================
    public void RegisterationConfirm()
    {
        this.transform.GetComponent<AudioSource>().Play();
        
        string input = panel_Input.GetComponentInChildren<InputField>().text.ToUpper().Replace("0", "O");//Coloring : 시리얼번호 입력 0 -->> O 자동 치환
    
		StartCoroutine(SearchingSerial(input));
    }
    #endregion

    #region Coloring : ================  Serial Key Search  ================
    IEnumerator SearchingSerial(string serialkey)
    {
        result = SearchResult.RESULT_NONE;
        
        // SearchingSerial_ALL runs synchronously, so result is already set and the WaitUntil below
        // passes on its first check.
        result = SearchingSerial_ALL(serialkey);
        
        yield return new WaitUntil(() => result != SearchResult.RESULT_NONE);
        
        SetResultUIPlanel(result);
        
		yield break;
	}

	public SearchResult SearchingSerial_ALL(string inputVal) 
    {
		// This local shadows the field; the coroutine copies the return value into the field.
		SearchResult result = SearchResult.RESULT_NOT_FOUND;

        string json = LoadResourceJSONfile("SerialNumber");
        SerialNumberData settings = JsonUtility.FromJson<SerialNumberData>(json);

        // Entries are compared with ordinal, case-sensitive Equals, so they must be stored in the
        // same normalized form: typing ab0c becomes ABOC, which matches only an entry written
        // ABOC.
        for (int i = 0; i < settings.serialList.Length; i++)
        {
            if (settings.serialList[i].Equals(inputVal))
            {
                // Stops at the first match; duplicate entries change nothing.
                PlayerPrefs.SetInt("IsRegistered", 1);
                result = SearchResult.RESULT_FOUND;
                break;
            }
        }
		
		return result;
	}

    public static string LoadResourceJSONfile(string name)
    {
        // Resources.Load takes a path under a Resources folder without extension, so
        // SerialNumber.json and SerialNumber both resolve to SerialKeys/SerialNumber.
        string filename = "SerialKeys/" + name.Replace(".json", string.Empty);
        TextAsset jsonFile = Resources.Load<TextAsset>(filename);

        return jsonFile.text;
    }
    #endregion

    #region Coloring : ================  UI Panel Set For Result  ================
    public void SetResultUIPlanel(SearchResult result)
    {
        // Failure is the default text. Nothing here produces RESULT_INPUT_ERROR.
        string txt_PopUpBtn = "제품등록 실패";

        switch(result)
        {
            case SearchResult.RESULT_FOUND :
                txt_PopUpBtn = "제품등록 완료";
                break;

            case SearchResult.RESULT_NOT_FOUND :
                txt_PopUpBtn = "제품등록 실패";
                break;

            case SearchResult.RESULT_INPUT_ERROR :
                txt_PopUpBtn = "제품등록 실패";
                break;
        }

        // Writes to the first Text found under panel_Result, then swaps the input panels for the
        // result panel.
        panel_Result.transform.GetComponentInChildren<Text>().text = txt_PopUpBtn;

        panel_Top.SetActive(false);
        panel_Input.SetActive(false);
        panel_Result.SetActive(true);
    }
    #endregion

    #region Coloring : ================  PopUp Button For Result  ================
    public void OnConfirm()//Coloring : 확인 버튼
    {
        this.transform.GetComponent<AudioSource>().Play();

        // Both branches return to the input panels; only a found serial also reveals the title and
        // content.
        if (result == SearchResult.RESULT_FOUND)//Coloring : 정상 확인 결과
        {
            panel_Top.SetActive(true);
            panel_Input.SetActive(true);
            panel_Result.SetActive(false);
            
            panel_Title.SetActive(true);
            obj_Content.SetActive(true);
            panel_Register.SetActive(false);
        }
        else //Coloring : 오류 확인 결과
        {
            panel_Top.SetActive(true);
            panel_Input.SetActive(true);
            panel_Result.SetActive(false);
        }
    }

    public void OnSkip()//Coloring : 건너뛰기 버튼
    {
        this.transform.GetComponent<AudioSource>().Play();
        
        // Nothing is written to PlayerPrefs, so the next Start shows the register panel again.
        panel_Title.SetActive(true);
        obj_Content.SetActive(true);
        panel_Register.SetActive(false);
    }

    public void OnSetting()//Coloring : 정품등록 버튼
    {
        this.transform.GetComponent<AudioSource>().Play();

        // Does nothing once IsRegistered holds 1.
        if (PlayerPrefs.GetInt("IsRegistered", 0) == (int)RegistValues.UNREGIST)
        {
            panel_Title.SetActive(false);
            obj_Content.SetActive(false);
            panel_Register.SetActive(true);
        }
    }
    #endregion

    #region Coloring : ================  Button Actions In Help Page  ================
    public void OnHelpPage()//Coloring : Help Page On.
    {
        this.transform.GetComponent<AudioSource>().Play();

        help_onclick = true;
        panel_Title.SetActive(false);
        panel_HelpPage.SetActive(true);
        obj_Content.SetActive(false);
    }

    public void OffHelpPage()//Coloring : Help Page Off.
    {
        this.transform.GetComponent<AudioSource>().Play();

        help_onclick = false;
        panel_Title.SetActive(true);
        panel_HelpPage.SetActive(false);
        obj_Content.SetActive(true);
    }

    public void GoTestPage()//Coloring : Move To Test Page URL.
    {
        this.transform.GetComponent<AudioSource>().Play();

        StartCoroutine(MoveToURL());
    }
    IEnumerator MoveToURL()
    {
        yield return new WaitForSeconds(0.2f);
		Application.OpenURL("http://coloring-app.example/test/eduar/coloring/testpage.html");
    }
    #endregion

    #region Coloring : ================  Revert for Readpixel  ================
    void OnDestroy()
    {
        // Stops coroutines that are still waiting, such as the delayed URL open, when the object
        // is destroyed.
        StopAllCoroutines();
    }
    #endregion
}
