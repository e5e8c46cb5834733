using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Inspector references for one level button's number, secret count, key and lock images.
/// </summary>
public class ButtonLevel : MonoBehaviour
{
    // Start is called before the first frame update
    public Text textLv;
    public Text textSecretPassed;
    public Image imgKey;
    public Image imgUnlocked;
    public Image imgLocked;
    void Start()
    {
        
    }
    private void OnEnable()
    {
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
