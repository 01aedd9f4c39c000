/*
 * Loads the scene named Main Scene as soon as this object starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
 
public class Loading : MonoBehaviour { 
 
    // Use this for initialization 
     void Start () { 
        SceneManager.LoadScene("Main Scene"); 
     } 

     void Update () {} 
 }
