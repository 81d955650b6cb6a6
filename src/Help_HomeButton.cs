/*
 * Runs the help, test-page and home buttons of the coloring scene, and deletes per-object PNG
 * files kept under the app's persistent data path. Start and GoHome both delete one file for each
 * Target, named after that object, so the scene is entered and left without those saved files.
 * help_onclick is a public flag that MainButton and TouchTextParticle read to block the photo
 * button and touch effects while help is open. Every button plays this object's AudioSource, and
 * the URL and scene changes run in coroutines that wait 0.2 s after the sound starts.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;//Coloring : Use File Load
using UnityEngine;

//Coloring : Scripts
public class Help_HomeButton : MonoBehaviour
{
    public GameObject[] Target;

    public GameObject panel_HelpPage;//Coloring : Help Page On/Off

    public bool help_onclick = false;

    string filePath;//Coloring : File Path For Objects That Saved Last State...Delete

    #region Coloring : ================  Default Script Flow  ================
    void Start()
    {
        // Turns off looping and stops any play-on-awake sound, so the source is heard only when a
        // button calls Play.
        this.transform.GetComponent<AudioSource>().loop = false;
        this.transform.GetComponent<AudioSource>().Stop();

        for (int i=0; i<Target.Length; i++)
        {
            // Example: a Target named Page1 maps to persistentDataPath/Page1.png; if no such file
            // exists, it is skipped.
            filePath = Application.persistentDataPath 
                + "/" + Target[i].gameObject.name + ".png";

            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
        }
    }

    void Update()
    {
       
    }
     #endregion

    #region Coloring : ================  1. Help Page ON/OFF  ================
    public void OnHelpPage()
    {
        this.transform.GetComponent<AudioSource>().Play();
        help_onclick = true;
        panel_HelpPage.SetActive(true);    }

    public void OffHelpPage()
    {
        this.transform.GetComponent<AudioSource>().Play();
        help_onclick = false;
        panel_HelpPage.SetActive(false);
    }
    #endregion

    #region Coloring : ================  2. Test Page Move  ================
    public void GoTestPage()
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

    #region Coloring : ================  3. Move to Home Screen  ================
    public void GoHome()
    {
        this.transform.GetComponent<AudioSource>().Play();

        for (int i = 0; i < Target.Length; i++)
        {
            filePath = Application.persistentDataPath
                + "/" + Target[i].gameObject.name + ".png";

            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
        }

        StartCoroutine(MoveToScene("Home"));
    }
    IEnumerator MoveToScene(string sceneName)
    {
        yield return new WaitForSeconds(0.2f);

        Application.LoadLevel(sceneName);
    }
    #endregion
}
