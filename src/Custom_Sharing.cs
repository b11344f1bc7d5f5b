using UnityEngine;
using System.IO;
public class Custom_Sharing : MonoBehaviour
{

    public static void Share(string _msg)
    {
        string pic = Application.persistentDataPath + "/screenshot.png";
        string share_Text = _msg;

        // Appends a fixed store address to the caller's message, separated by two spaces.
        share_Text += "  http://play.google.com/store/apps/details?id=com.galriro.mud";
        //Intent Class
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");

        //Set ACTION_SEND variable
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");

        // The Intent setters return the Intent itself, which is why they are called with an object
        // return type.
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

        //Set type to be shared
        intentObject.Call<AndroidJavaObject>("setType", "image/*");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "Marve");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), "Marve");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), share_Text);

        //Uri class
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");


        AndroidJavaClass fileJC = new AndroidJavaClass("java.io.File");


        AndroidJavaObject fileJO = new AndroidJavaObject("java.io.File", pic);
        // The URI is built even when the file is missing; it is only attached below if the file
        // exists.
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("fromFile", fileJO);

        // Check to See if File Exists Or not
        bool fileExists = fileJO.Call<bool>("exists");


        if (fileExists) { Debug.Log("File Existing."); }
        if (File.Exists(pic))
        {
            //Intent.EXTRA_STREAM => To attach an image with Share

            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
            Debug.Log("Sharing with iamges");
        }

        //Share
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // startActivity needs an Android Context, so the intent is launched from the activity
        // Unity runs in.
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

        currentActivity.Call("startActivity", intentObject);
    }

}
