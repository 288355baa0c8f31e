using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The GDPR consent panel: loading goes on once the player agrees.
/// </summary>
public class GDPRController : MonoBehaviour
{
    public GameObject consentPanel;

    private bool agreed;

    /// <summary>
    /// With show set, the panel shows and waits for the agree tap; then onAgree is called.
    /// </summary>
    public IEnumerator Initialize(Action onAgree, bool show)
    {
        if (show)
        {
            agreed = false;
            consentPanel.SetActive(true);
            while (!agreed)
                yield return null;
            consentPanel.SetActive(false);
        }

        onAgree();
    }

    public void OnAgree()
    {
        agreed = true;
    }
}
