/*
 * Each F10 press increments a counter and opens a message dialog whose text and title include that
 * number.
 */
using UnityEngine;

public class PopupDebugTest : MonoBehaviour
{
    int id;

    void Start()
    {        
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.F10))
		{
            id++;
            DialogService.Message("<Testando " + id, "<Teste " + id);
    }
	}
}
