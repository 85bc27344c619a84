/*
 * Animates a label from one integer to another over a number of seconds, then removes itself. Set
 * must be called before the first Update, or _label is null.
 */
using UnityEngine;

public class TextUpdater : MonoBehaviour {

	UILabel   _label;
	int       _initialValue;
	int       _finalValue;
	string    _format;
	int       _duration;
	
    float     timeElapsed = 0f;
	
	public void Set ( UILabel label ,int initialValue, int finalValue, int duration, string format = null )
	{
		_label = label;
		_initialValue = initialValue;
		_finalValue = finalValue;
		_duration = duration;
		_format = format;

        _label.text = _initialValue.ToString ( _format );
	}
	
	void Update () 
	{
	    timeElapsed += Time.deltaTime;
                           
	    // update the text
                    
	    if ( timeElapsed > _duration ) 
                    
	    {
            _label.text = _finalValue.ToString ( _format );
	        // Only this component is destroyed; the label keeps the final value.
	        Destroy ( this );
	    }
	    else
	    {
	        // For example, 0 to 100 over 2 s shows 25 at 0.5 s. The lerped value is a float, so
	        // with a null format it can show decimals until the final integer is written.
	        float lerpValue = Mathf.Lerp ( _initialValue, _finalValue, timeElapsed / _duration );
            _label.text = lerpValue.ToString ( _format );
	    }
	}

}
