/*
 * Shows floating score numbers. Text meshes come from a reusable pool and are placed from the
 * offset between the camera and a world point. LeanTween scales them in and out, and each is
 * deactivated after a delay so the pool can reuse it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TooltipHelper : MonoBehaviour {

    private List<tk2dTextMesh> _textPool = new List<tk2dTextMesh>();
	
	const float _textZPos = 5f; // z pos of text in local coords

	public static TooltipHelper instance;
	
	[SerializeField]
	private GameObject _scorePrefab;
	
	[SerializeField]
	private Transform _textTrash;
	
	const float Xk = 2f;
	const float Yk = 2.5f;
	
	const float _scaleTime = 0.5f;
	const float _downscaleDelay = 0.7f;
	const float _disableDelay = 1.2f;

    tk2dTextMesh GetTextMesh()
    {
        // Inactive meshes count as free; a new one is instantiated only when every pooled mesh is
        // showing.
        tk2dTextMesh text = _textPool.Find( a => a.gameObject.activeSelf == false);
        if (text == null)
        {
            GameObject curText = Instantiate(_scorePrefab) as GameObject;
            text = curText.GetComponent<tk2dTextMesh>();

            _textPool.Add(text);
        }
        return text;
    }
	
	void Start()
    {
		// Set in Start, so a ShowScore call through instance before then finds null.
		instance = this;
	}
	
	public void ShowScore(int score, Vector3 pos)
    {
        tk2dTextMesh text = GetTextMesh();
		
		Vector3 cameraPos = Camera.main.transform.position;

        Vector3 cameraOffset = cameraPos - pos;

        // Example: camera at (0,5,-10) and point at (3,2,20) give offset (-3,3,-30), so the text
        // goes to (6,-0.5,5); z is always 5.
        Vector3 textPos = new Vector3 (-cameraOffset.x * Xk, -cameraOffset.y + Yk , _textZPos);

        text.text = score.ToString();
		
        text.transform.position = textPos;
        text.gameObject.SetActive(true);

        LeanTween.scale(text.gameObject, Vector3.one, _scaleTime).setFrom(Vector3.zero).setEase(LeanTweenType.easeOutBack);
        // Shrinking starts at 0.7 s and ends at 1.2 s, just as DisableText deactivates the mesh.
        LeanTween.scale(text.gameObject, Vector3.zero, _scaleTime).setDelay(_downscaleDelay).setEase(LeanTweenType.easeInBack);
        
		text.transform.parent = _textTrash;
		
		StartCoroutine(DisableText(text.gameObject));
	}
	
	IEnumerator DisableText(GameObject go)
	{
		yield return new WaitForSeconds(_disableDelay);
		
		go.SetActive(false);
	}
}
