using UnityEngine;

using UnityEngine.UI;

public class BtnAnims : MonoBehaviour
{
    [SerializeField]
    public Animator crit;


    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void DoTheCrit()
    {
        // Restarts the crit animation from time zero on layer 0, so repeated presses replay it
        // from the beginning.
        crit.Play("Base Layer.buttoncrit_go", 0, 0);



    }




}
