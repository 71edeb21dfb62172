using UnityEngine;
using UnityEngine.UI;

/// <summary>One prize row of the lottery results: its title and up to six numbers, each Text holding the plain digits.</summary>
public class KetQuaType : MonoBehaviour
{
    [SerializeField]
    private Text Title_Txt;

    public Text Number_1_Txt;
    public Text Number_2_Txt;
    public Text Number_3_Txt;
    public Text Number_4_Txt;
    public Text Number_5_Txt;
    public Text Number_6_Txt;

    private DataItemResult data;

    public void Init(DataItemResult _data)
    {
        data = _data;
    }

    public void Show(string _title, string _number1, string _number2, string _number3, string _number4, string _number5, string _number6)
    {
        Title_Txt.text = _title;
        Number_1_Txt.text = _number1;
        Number_2_Txt.text = _number2;
        Number_3_Txt.text = _number3;
        Number_4_Txt.text = _number4;
        Number_5_Txt.text = _number5;
        Number_6_Txt.text = _number6;
    }
}
