/*
 * Quits the running application; Application.Quit does nothing inside the Unity editor.
 */
using UnityEngine;
public class Close : MonoBehaviour
{
    public void CloseProgram()
    {
        Application.Quit();
    }
}
