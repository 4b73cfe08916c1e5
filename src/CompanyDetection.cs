/*
 * Holds a flag that Selected sets and Deselected clears, read through Status.
 */
using UnityEngine;

public class CompanyDetection : MonoBehaviour
{
    private bool _status;

    public bool Status {
        get { return _status; }
    }
    void Start() {
    }

    public void Selected()
    {
        _status = true;
    }

    public void Deselected()
    {
        _status = false;
    }
}
