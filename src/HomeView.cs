/*
 * Empty MonoBehaviour with only a parameterless constructor and no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class HomeView : MonoBehaviour {
    
    public HomeView()
    {
    }
}
