/*
 * Handles a click on an enemy: each click shows its health bar for half a second and lowers it by
 * damageAmount. When the bar reaches 0, the mesh and shadow are hidden and a poof effect is shown.
 * Then, 0.3 seconds later, the whole enemy is disabled and the shared enemy count in GameScript
 * drops by one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;

public class EnemyClick : MonoBehaviour
{
    [SerializeField]
    public GameObject enemyMesh;

    [SerializeField]
    public GameObject blobShadow;

    [SerializeField]
    public GameObject poof;

    [SerializeField]
    public GameObject healthBarHolder;

    [SerializeField]
    public Slider healthBar;

    [SerializeField]
    public float damageAmount;

    [SerializeField]
    public Animator crit;

    [SerializeField]
    public GameScript gameController;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnMouseDown()
    {
        healthBarHolder.SetActive(true);
        healthBar.value = healthBar.value - damageAmount;
        if (healthBar.value == 0)
        {
            enemyMesh.SetActive(false);
            blobShadow.SetActive(false);
            poof.SetActive(true);

            StartCoroutine(DisableEnemy());
        }
        else
        {
            crit.Play("Base Layer.attackcrit_go", 0, 0);

        }

       
        

        StartCoroutine(DisableHealthBar());
    }

    IEnumerator DisableHealthBar()
    {
        yield return new WaitForSeconds(0.5F);
        healthBarHolder.SetActive(false);
    }

    IEnumerator DisableEnemy()
    {
        yield return new WaitForSeconds(0.3F);
        this.gameObject.SetActive(false);
        // GameScript treats a count of 0 at time-out as a win.
        gameController.numOfEnemies--;
    }


}
