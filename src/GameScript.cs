/*
 * Runs the round timer: each frame it counts the seconds down and shows the rounded value. Once
 * time runs out, it hides all enemies and shows the finish panel with a win view if numOfEnemies,
 * which EnemyClick lowers, is 0, or a game-over view otherwise. A win adds one to the first line
 * of the wins file.
 */
using UnityEngine;

using UnityEngine.UI;

public class GameScript : MonoBehaviour
{
    [SerializeField]
    public Text timeText;

    [SerializeField]
    public GameObject finishPanel;

    [SerializeField]
    public float seconds = 15F;

    [SerializeField]
    public int secondsRounded = 15;

    [SerializeField]
    public bool timeRolling = true;

    [SerializeField]
    public GameObject[] enemies;

    [SerializeField]
    public int numOfEnemies = 0;


    [SerializeField]
    public GameObject oneWin;

    [SerializeField]
    public GameObject gameOver;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (timeRolling)
        {
            
            seconds -= Time.deltaTime;
            // RoundToInt rounds to the nearest integer, so with 0.4 seconds left the display
            // already shows 0, while the round goes on until seconds is at most 0.
            secondsRounded = Mathf.RoundToInt(seconds);
        }

        timeText.text = secondsRounded.ToString();

        if (seconds <= 0)
            
        {
            foreach(var scaryThings in enemies)
            {
                 scaryThings.SetActive(false);
            }
           
            finishPanel.SetActive(true);
            
                if (numOfEnemies == 0)
                {
            string[] readFromFile = System.IO.File.ReadAllLines(Application.persistentDataPath + @"\SaveData\" + "wins.txt");

            int wins = int.Parse(readFromFile[0]);
            if (timeRolling)
            {
                wins ++;
                readFromFile[0] = wins.ToString();
                System.IO.File.WriteAllLines(Application.persistentDataPath + @"\SaveData\" + "wins.txt", readFromFile);

            }
 
                             
                    oneWin.SetActive(true);
                }
                else
                {
                    
                     gameOver.SetActive(true);
                }

            // Clearing this flag stops the countdown and limits the win increment to the first
            // expired frame.
            timeRolling = false;
            
        }

    }
}
