/*
 * Shows a paytable popup that cycles through three prefab pages loaded from Resources by stage
 * name and page number, replacing the shown page on each change. SetPaytableName has to come
 * before SetPaytableLines, because the latter loads page 1 of whatever stage is set at that
 * moment.
 */
using UnityEngine;

public class PaytableGui : MonoBehaviour {

	private GameObject _innerContent;
	private int _showingPage = 1;
	private string _stageName = "Farraoh";
	private int _winlinesOnStage = 25;
	
	/// <summary>
	/// Plays the tween backwards and destroys after 0.5 s, giving the animation time to run.
	/// </summary>
	public void CloseButtonClick(){

		GetComponent<TweenScale>().Play(false);
		
		Invoke("DelayedDestroy", 0.5f);
	}

	public void ArrowRclick(){
		_showingPage++;
		// Wraps forward: page 3 goes to 1.
		if (_showingPage >= 4){
			_showingPage = 1;
		}
		UpdateInnerContent();
	}

	public void ArrowLclick(){
		_showingPage--;
		// Wraps backward: page 1 goes to 3.
		if (_showingPage <= 0){
			_showingPage = 3;
		}
		UpdateInnerContent();
	}

	private void UpdateInnerContent(){

		Destroy(_innerContent);

		// Loads UI/Paytables/<stage>/PaytableInnerPage<n>, e.g. Farraoh and page 2 give
		// PaytableInnerPage2 in the Farraoh folder.
		_innerContent = Instantiate(Resources.Load ("UI/Paytables/"+_stageName+"/PaytableInnerPage"+_showingPage)) as GameObject;
		_innerContent.transform.parent = transform;
		_innerContent.transform.localScale= new Vector3(1.0f, 1.0f, 1.0f);
		_innerContent.transform.localPosition= new Vector3(1.0f, 1.0f, 1.0f);

	}

	private void FillContent(){
		_innerContent = (GameObject)(Instantiate(Resources.Load ("UI/Paytables/"+_stageName+"/PaytableInnerPage1")));
		_innerContent.transform.parent = transform;
		_innerContent.transform.localScale= new Vector3(1.0f, 1.0f, 1.0f);
	}

	public void SetPaytableName(string slotName){
		_stageName = slotName;
	}

	public void SetPaytableLines(int numLines){
		_winlinesOnStage = numLines;
		FillContent();
	}

	private void Start () {
	}
	
	private void DelayedDestroy(){
        Destroy(_innerContent);
        Destroy(gameObject);
	}
}
