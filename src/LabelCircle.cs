using UnityEngine;

/// <summary>
/// Also runs in the editor, so the circle layout can be seen while editing.
/// </summary>
[ExecuteInEditMode]
public class LabelCircle : MonoBehaviour
{
	/// <summary>
	/// Applied as each letter label's spacingY; values below zero are reset to zero.
	/// </summary>
	public int promien = 10; //wieksza liczba niz ilosc liter znaczy wieksza ilosc spacji
	public float spacing = 250; //zalezne od wysokosci liczby
	public bool onOff;

	public bool updatee = false;

	public bool modelIsCenter; //czy środek jest przy modelu?
	public GameObject model; 
	public Transform pivotText; //gameobject zawierajÄ…cy napis kÅ‚adiony
	public GameObject[] circleLabel; //gameobjecty oznaczajÄ…ce czcionki

	public float ofsetSpacing;

	public float[] dimenX;
	public float[] step;
	private float sumSpacing;

	private string zdanie = string.Empty;

	void Update ()
	{
		if(!onOff)
			return;

		// The layout is rebuilt only when the source text changes or when updatee is set; updatee
		// is never cleared here, so while it is true the layout is rebuilt every frame.
		if( zdanie != GetComponent<UILabel>().text || updatee )
		{	
			//ustalanie ilostki tekstu i aktualizacja tekstu
			circleLabel = new GameObject[0];
			// A fresh array each time, so existing letters are looked up again by their "letter_i"
			// child names rather than recreated.
			circleLabel = new GameObject[ GetComponent<UILabel>().text.Length ];

//------------------------------------------------------
//aktualizacja zawartosci labeli
			for(int i = 0; i < circleLabel.Length; i++)
			{
				//jesli nie ma  labelek to je tworzymy, jesli sa to aktualizujemy
				if(circleLabel[i] == null)
				{
					// Reuses a child left from an earlier rebuild or edit-mode run, so rebuilding
					// does not pile up duplicate letters.
					if(pivotText.FindChild( "letter_" + i.ToString() ) != null)
						circleLabel[i] = pivotText.transform.FindChild( "letter_" + i.ToString() ).gameObject;
					else
					{
						circleLabel[i] = Instantiate(model) as GameObject;
						circleLabel[i].transform.parent = pivotText;
						circleLabel[i].name = "letter_" + i.ToString();
					}
				}

				// Each letter is reset to the pivot's origin; its place on the circle comes only
				// from the rotation set below.
				circleLabel[i].transform.localPosition = Vector3.zero;
				circleLabel[i].transform.localRotation = Quaternion.Euler(Vector3.zero);
				circleLabel[i].transform.localScale = Vector3.one;

				circleLabel[i].GetComponent<UILabel>().overflowMethod = UILabel.Overflow.ResizeFreely; //ustawianie metody overflow
				circleLabel[i].GetComponent<UILabel>().spacingY = promien; //ustawianie odstaÄ™p miÄ™dzy literami
				circleLabel[i].GetComponent<UILabel>().color = model.gameObject.GetComponent<UILabel>().color; //ustawianie koloru na zaÅ‚oÅ¼ony kolor
				circleLabel[i].GetComponent<UILabel>().fontSize = model.gameObject.GetComponent<UILabel>().fontSize;
			}
			
			//czyszczenie liter poza nowa dlugoscia tekstu
			for(int i = circleLabel.Length; pivotText.FindChild( "letter_" + i.ToString() ) != null; i++)
				pivotText.FindChild( "letter_" + i.ToString() ).GetComponent<UILabel>().text = string.Empty;

			zdanie = GetComponent<UILabel>().text;
//------------------------------------------------------
//ustawienie odleglosci pomiedzy literami w zaleznosci od promienia
			if(promien < 0)
				promien = 0;

			// Wraps an out-of-range offset to the other end of 0..360, so -5 becomes 360 and 365
			// becomes 0.
			if(ofsetSpacing < 0)
				ofsetSpacing = 360;

			if(ofsetSpacing > 360)
				ofsetSpacing = 0;

			dimenX = new float[ circleLabel.Length ];
			step = new float[ circleLabel.Length ];

			for(int i = 0; i < circleLabel.Length; i++)
			{
				if(circleLabel[i] != null)
				{
					//wyliczanie odlegÅ‚oÅ›ci miÄ™dzy literami
					float tempVal = circleLabel[i].GetComponent<UILabel>().width / ( (float)circleLabel[i].GetComponent<UILabel>().height - (float)circleLabel[i].GetComponent<UILabel>().spacingY );
					dimenX[i] = tempVal;

					if(i == 0)
					{
						sumSpacing = 0;
					}
					else
					{
						step[i] = spacing * tempVal;
						// Each letter after the first adds twice its step to the running angle,
						// because the letter's pivot is centred.
						sumSpacing = sumSpacing + spacing * tempVal * 2; //* 2 poniewaÅ¼ y pivot jest uÅ›rodkowiony
					}

					// A new label's size may not be updated yet on this frame, so the angles can
					// lag one rebuild behind the text.
					int who = zdanie.Length;

					//nie ustawiamy pierwszej litery znakiem na NULL poniewaz wpÅ‚ywa to nieznacznie na koÅ„cowy efekt litery
					if(i < who)
					{
						circleLabel[i].GetComponent<UILabel>().text = zdanie[i].ToString();
						circleLabel[i].GetComponent<UILabel>().spacingY = promien;
						circleLabel[i].transform.localRotation = Quaternion.Euler(0, 0, sumSpacing);
					}
				}
			}

			//ustawianie sie na srodek miedzy model
			if(modelIsCenter && circleLabel.Length > 1 && circleLabel[0] != null && circleLabel[circleLabel.Length-1] != null)
			{
				// Turns the whole text so its middle lines up with the model's angle, plus 180
				// degrees so it faces the other side.
				pivotText.localRotation = Quaternion.Euler(0, 0, circleLabel[0].transform.localRotation.eulerAngles.z - (circleLabel[circleLabel.Length-1].transform.localRotation.eulerAngles.z / 2) + model.transform.localRotation.eulerAngles.z + 180);
			}
			else
			{
				pivotText.localRotation = Quaternion.Euler(0, 0, ofsetSpacing);
			}

			//transparentny label zaznaczajÄ…cy Å›rodek
			GetComponent<UILabel>().color = new Color(0, 0, 0, 0);
			// The template label's text is cleared, so copies made on later rebuilds start empty
			// before they are given a letter.
			model.GetComponent<UILabel>().text = string.Empty;
		}
	}
}
