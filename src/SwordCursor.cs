using UnityEngine;


public class SwordCursor : MonoBehaviour
{
    [SerializeField]
    public Animator cursorMesh;

    // Start is called before the first frame update
    void Start()
    {
        // The system cursor is hidden so that only this sword object marks the pointer.
        Cursor.visible = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Screen-space mouse position fits a screen-space overlay canvas.
        gameObject.GetComponent<RectTransform>().position = Input.mousePosition;


        if (Input.GetMouseButtonDown(0)) {
            // Restarts the swing from zero on every left click.
            cursorMesh.Play("Base Layer.sword_swing", 0, 0);
           

        }
    }
}
