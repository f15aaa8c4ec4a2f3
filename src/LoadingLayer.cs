/*
 * An empty MonoBehaviour that LoadingSceneManager holds as a component field.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Security.Cryptography;
using Spine;
using Spine.Unity;

public class LoadingLayer : MonoBehaviour
{
    public LoadingLayer()
    {

    }
}
