/*
 * Drives a floating text popup. Init pushes it with physics, optionally tilts it and enables
 * gravity, and starts AlphaText, which lowers the colour's alpha on each fixed step. At zero alpha
 * it clears isUse, freezes the rigidbody and restores the start position and rotation so Init can
 * run again. Start must run before Init, since it fetches the TextMesh and Rigidbody and records
 * the start position.
 */
using UnityEngine;
using System.Collections;

public class ControlText : MonoBehaviour
{
    public TextMesh text;
    public bool isUse;
    public int SortingOrder;
    public float forcePower;
    public float speedFade;
    public bool rotateText;
    public bool useGravity;
    Color newCol;
    public float alpha;
    Vector3 startPos;
    Rigidbody rb;
	void Start ()
    {
        startPos = transform.position;
		text = GetComponent<TextMesh>();
        rb = GetComponent<Rigidbody>();
        gameObject.GetComponent<MeshRenderer>().sortingOrder = SortingOrder;
	}
	
    IEnumerator AlphaText()
    {

        while(alpha > 0)
        {
          // The colour is applied before it is rebuilt, so each step shows the alpha from the
          // previous step.
          text.color = newCol;
          newCol = new Color(newCol.r,newCol.g,newCol.b,alpha);
          alpha -= Time.deltaTime * speedFade;
          yield return new WaitForFixedUpdate();
        
        }
        if(GetComponent<TextOutline>() != null)
        {
            GetComponent<TextOutline>().DestroyChild();
        }
        isUse = false;
        rb.useGravity = false;
        rb.isKinematic = true;
        transform.position = startPos;
        transform.rotation = Quaternion.identity;
        StopCoroutine("AlphaText");
        yield return null;
    }
    
	public void Init ()
    {
        if(rotateText)
        {
        // The text faces the camera's yaw; the tilt is a whole number from -10 to 9 degrees,
        // because the int overload of Random.Range excludes its maximum.
        transform.eulerAngles = new Vector3(transform.eulerAngles.x,Camera.main.transform.eulerAngles.y,Random.Range(-10,10));
        }else{
        transform.eulerAngles = new Vector3(transform.eulerAngles.x,Camera.main.transform.eulerAngles.y,transform.eulerAngles.z);
        }
        
        if(useGravity)
        {
            rb.useGravity = true; 
        }
        // alpha starts at the text's current opacity, so a half-transparent text fades from 0.5
        // rather than from 1.
        newCol = text.color;
        alpha = newCol.a;
        rb.isKinematic = false;
        rb.AddForce(transform.up * forcePower);
        StartCoroutine("AlphaText");
        isUse = true;
	}
}
