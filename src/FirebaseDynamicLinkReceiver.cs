/*
 * Reads an id from the app's URL scheme at start and again whenever the app resumes. When the id
 * is non-empty, it stores it in FirebaseFriendReservation.reservationId. Otherwise any earlier id
 * stays in place.
 */
using UnityEngine;

using Firebase;

public class FirebaseDynamicLinkReceiver : MonoBehaviour
{
    void Start()
    {
        Debug.Log("FirebaseDynamicLinkReceiver Start()");

        var firebaseApp = FirebaseApp.Create();
        var urlScheme = URLSchemeUtility.getURLScheme();
        var id = URLSchemeUtility.GetID(urlScheme);

        if (!string.IsNullOrEmpty(id))
        {
            FirebaseFriendReservation.reservationId = id;
        }

        Debug.Log("URLSchemeString On Start : " + urlScheme + ", " + id);
    }

    void OnApplicationPause(bool status)
    {
        Debug.Log("FirebaseDynamicLinkReceiver OnApplicationPause()");
        // Unity passes false when the application resumes, so the link is checked again only on
        // returning to the foreground.
        if (!status)
        {

            string urlSchemeString = URLSchemeUtility.getURLScheme();
            Debug.Log("FirebaseDynamicLinkReceiver : " + urlSchemeString);

            var id = URLSchemeUtility.GetID(urlSchemeString);
            if (!string.IsNullOrEmpty(id))
            {
                FirebaseFriendReservation.reservationId = id;
            }

            Debug.Log("URLSchemeString On OnApplicationPause : " + urlSchemeString + ", " + id);
        }
    }
}
