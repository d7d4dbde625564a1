/*
 * Empty MonoBehaviour component with no fields or behaviour.
 */
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class QuesitoControllerScript : MonoBehaviour
{
    
}
