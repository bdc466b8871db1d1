/*
 * Round-trip check for MultipleChoiceQA JSON handling, run once from Start. It builds a question
 * with three choices, encodes it with HTTP.JsonSerializer and logs the text. It then decodes both
 * a text resource and the just-encoded string back into MultipleChoiceQA, and logs one field of
 * each.
 */
using UnityEngine;
using System.Collections.Generic;

public class JsonParserTest : MonoBehaviour {
	
	public JsonParserTest()
	{
	}

	// Use this for initialization
	void Start () {
		MultipleChoiceController.MultipleChoiceQA mcls = new MultipleChoiceController.MultipleChoiceQA();
		mcls.ID = "ID";
		mcls.question = "Question";
		mcls.choices = new List<MultipleChoiceController.Choice>();
		
		for(int i=0;i<3;++i)
		{
			MultipleChoiceController.Choice c = new MultipleChoiceController.Choice();
			c.ID = "a_"+i;
			c.text = "answer_"+i;
			mcls.choices.Add(c);
		}
		
		mcls.answerID = "a_1";
		mcls.timeOut = 100;
		
		string saveString = HTTP.JsonSerializer.Encode(mcls);
		Debug.Log ( saveString );
		
		string filePath = "Math_Run_Amazon_IAP_test";
		
		TextAsset jsonFile = Resources.Load(filePath) as TextAsset;
		// The resource must exist and load as a TextAsset; otherwise jsonFile is null and reading
		// text throws.
		string jstr = jsonFile.text;
		Debug.Log(jstr);
		
		MultipleChoiceController.MultipleChoiceQA qa = HTTP.JsonSerializer.Decode<MultipleChoiceController.MultipleChoiceQA>(jstr);
		Debug.Log(qa.answerID);
		
		// Decoding the string encoded above should log the timeOut of 100 set earlier.
		MultipleChoiceController.MultipleChoiceQA qa2 = HTTP.JsonSerializer.Decode<MultipleChoiceController.MultipleChoiceQA>(saveString);
		Debug.Log(qa2.timeOut);
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnGUI () 
	{
}
	
	}
