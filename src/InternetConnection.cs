/*
 * Polls for network access every TimeCheckConnection seconds and switches the
 * ControllerButtonMoreSardines button to match. Start begins the loop. Each round requests
 * TestUrl, starts a ping to TestAddress, and then reschedules itself with Invoke, so rounds repeat
 * for as long as the object lives. The web request's result drives IsConnection and the button.
 * The ping only records whether it finished within two seconds.
 */
using UnityEngine;
using System.Collections;

public class InternetConnection : MonoBehaviour
{
    public static InternetConnection Instance;
    public float TimeCheckConnection = 2f;
    public bool IsConnection;
    public string TestUrl = "https://www.google.com";
    public string TestAddress = "74.125.79.99";


    private bool thereIsConnection;
    
    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        CheckInternetConnection();
    }

    private void CheckInternetConnection()
    {
        WWW testWWW = new WWW(TestUrl);
        StartCoroutine(GetBonusCall(testWWW));
        StartCoroutine(TestConnection());
        // A new request and a new ping start every round, whether or not the earlier ones have
        // finished.
        Invoke("CheckInternetConnection", TimeCheckConnection);
    }

    //Check status of WWW 'data', to verify we've got a connection
    IEnumerator GetBonusCall(WWW www)
    {
        yield return www;
        // Changes happen only on a transition. Success turns the button on only while it is off,
        // and an error turns it off only while it is on, so repeated results of the same kind
        // leave everything as it is.
        if (www.error == null && ControllerButtonMoreSardines.Instance.ButtonFlag == false)
        {
            ControllerButtonMoreSardines.Instance.OnButton();
            IsConnection = true;
        }
        else
        {
            if (www.error != null && ControllerButtonMoreSardines.Instance.ButtonFlag)
            {
                ControllerButtonMoreSardines.Instance.OffButton();
                IsConnection = false;
            }
        }
    }

    // ConnectionTester
    IEnumerator TestConnection()
    {
        float timeTaken = 0.0f;
        float maxTime = 2f;

        Ping testPing = new Ping(TestAddress);
        timeTaken = 0.0f;
        // The loop polls once per frame until the ping is done. It stops early once more than
        // maxTime has passed on Time.deltaTime.
        while (testPing != null && !testPing.isDone)
        {
            timeTaken += Time.deltaTime;

            if (timeTaken > maxTime)
            {
                thereIsConnection = false;
                break;
            }
            yield return null;
        }

        if (timeTaken <= maxTime)
        {
            thereIsConnection = true;
        }
        yield return null;

    }
}
