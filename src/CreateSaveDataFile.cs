/*
 * Keeps the win count in a text file under the persistent data path, creating it with 0 on first
 * run, showing the count in winsText and enabling arena buttons at 5, 10 and 15 wins. GameScript
 * adds to the same file when a round is won, and ResetData sets the count back to 0 and locks
 * every button again.
 */
using UnityEngine;

using UnityEngine.UI;


public class CreateSaveDataFile : MonoBehaviour
{
    [SerializeField]
    public Text winsText;


    [SerializeField]
    public Button[] arenasToUnlock;

    // Start is called before the first frame update
    void Start()
    {
      
       if (!System.IO.File.Exists(Application.persistentDataPath + @"\SaveData\" + "wins.txt"))
        {
              
            if (!System.IO.Directory.Exists(Application.persistentDataPath + "\\SaveData")) {

                System.IO.Directory.CreateDirectory(Application.persistentDataPath + "\\SaveData");
            } 

            using (System.IO.StreamWriter winsFile = new System.IO.StreamWriter(Application.persistentDataPath + @"\SaveData\" + "wins.txt"))
            {
                winsFile.WriteLine("0");
            }
             

        }

        // Only the first line holds the count, and any later lines are written back unchanged by
        // ResetData and GameScript.
        string[] readFromFile = System.IO.File.ReadAllLines(Application.persistentDataPath + @"\SaveData\" + "wins.txt");

        winsText.text = "Select arena! You won " + readFromFile[0] + " games.";
        int wins = int.Parse(readFromFile[0]);
        // The thresholds add up: with 12 wins the first two checks pass, so buttons 0 and 1 become
        // interactable and button 2 keeps its state.
        if (wins >= 5)
        {
            arenasToUnlock[0].interactable = true;
        }
        if (wins >= 10)
        {
            arenasToUnlock[0].interactable = true;
            arenasToUnlock[1].interactable = true;
        }
        if (wins >= 15)
        {
            arenasToUnlock[0].interactable = true;
            arenasToUnlock[1].interactable = true;
            arenasToUnlock[2].interactable = true;
        }
           
        
     
    }

    // Update is called once per frame
    void Update()
    {
     
    }

    public void ResetData()
    {
        winsText.text = "Select arena! You won 0 games.";

        string[] readFromFile = System.IO.File.ReadAllLines(Application.persistentDataPath + @"\SaveData\" + "wins.txt");

        readFromFile[0] = 0.ToString();

        System.IO.File.WriteAllLines(Application.persistentDataPath + @"\SaveData\" + "wins.txt", readFromFile);

        foreach (var arenaButton in arenasToUnlock)
        {
            arenaButton.interactable = false;
        }
           

        Debug.Log("All data has been reset");


    }
}
