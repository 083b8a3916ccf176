/*
 * Every half second after being enabled, checks whether its particle system or any child system
 * still has live particles. Once none remain, it deactivates or destroys its game object, as
 * OnlyDeactivate selects.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
public class WFX_AutoDestructShuriken : MonoBehaviour
{
    public bool OnlyDeactivate;

    void OnEnable()
    {
        StartCoroutine("CheckIfAlive");
    }

    IEnumerator CheckIfAlive ()
    {
        while(true) {
            yield return new WaitForSeconds(0.5f);
            if (!GetComponent<ParticleSystem>().IsAlive(true))
            {
                if (OnlyDeactivate)
                {
                    this.gameObject.SetActive(false);
                }
                else
                    Destroy(this.gameObject);
                // Ends the polling loop; a deactivated object starts a fresh check through
                // OnEnable when it is reactivated.
                break;
            }
        }
    }
}
