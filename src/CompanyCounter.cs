/*
 * Once every CompanyDetection under this object reports selected, adds SpaceDetection to this
 * object, doing so only once.
 */
using UnityEngine;

public class CompanyCounter : MonoBehaviour {
    private CompanyDetection[] Companies;
    private bool bDetected;
	void Start () {
        // Inactive children are excluded, and the list is fixed at Start.
        this.Companies = this.GetComponentsInChildren<CompanyDetection>(false);
	}
	
	// Update is called once per frame
	void Update () {
        // The check starts true and ANDs in each status, so with no children it passes on the
        // first frame.
        bool Status = true;
        foreach (CompanyDetection c in this.Companies) {
            Status &= c.Status;
        }
        if (!this.bDetected && Status) {
            this.bDetected  = true;
            this.gameObject.AddComponent<SpaceDetection>();
        }
    }
}
