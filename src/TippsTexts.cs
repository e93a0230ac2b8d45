using UnityEngine;
using TMPro;

public class TippsTexts : MonoBehaviour
{
    public string[] textExamples;
    // Start is called before the first frame update
    void Start()
    {
        // Random.Range with int arguments excludes the maximum, so every index is valid; an empty
        // array throws.
        GetComponent<TextMeshProUGUI>().text = textExamples[Random.Range(0, textExamples.Length)];
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
