using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Difficulty panel; it expects children named "tip3" (a Text) and "Button".
/// </summary>
public class DifficultySelectionChoose : MonoBehaviour
{
    Text miner_coin_sum;
    Button btnConfirm;
    // Start is called before the first frame update
    void Start()
    {
        miner_coin_sum = transform.Find("tip3").GetComponent<Text>();
        btnConfirm = transform.Find("Button").GetComponent<Button>();
        btnConfirm.onClick.AddListener(OnBtnConfirm);
    }

    /// <summary>
    /// The confirm handler performs no action.
    /// </summary>
    private void OnBtnConfirm()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
