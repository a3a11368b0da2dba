/*
 * Preview for combining three hats, showing the fuel price and the result. Three hats of one type
 * give a single combination, shown with its rank, price and name. Mixed types start a coroutine
 * that rolls and displays a new combination every 0.05 seconds.
 */
using UnityEngine;
using System.Collections;

public class HatCombineInfo : MonoBehaviour 
{
    [SerializeField]
    private tk2dTextMesh _text;

    [SerializeField]
    private HatButton _result;

    [SerializeField]
    private tk2dTextMesh _fuelValueText;

    private bool cycling = false;

    Hat _hat0;
    Hat _hat1;
    Hat _hat2;

    public void SetHatCombination(Hat h1, Hat h2, Hat h3)
    {
        _hat0 = h1;
        _hat1 = h2;
        _hat2 = h3;
        var val = HatManager.CombineFuelPrice(_hat0, _hat1, _hat2);
        _fuelValueText.SetLocalizedText("<" + val);
        StopAllCoroutines();
        cycling = false;
        if (h1.Type == h2.Type && h2.Type == h3.Type)
        {
            //first, show the result
            var result = Hat.Combination(_hat0, _hat1, _hat2);
            _result.SetHat(result);
            if (_text != null)
            {
                _text.SetLocalizedText("HAT_O_MATIC_SPECIFIC_HAT_COMBINE&" + result.Rank + ">&<" + val + ">&" + result.Name);
            }
        }
        else
        {
            var result = Hat.Combination(_hat0, _hat1, _hat2);
            // The text quotes the rank of one sample roll, while the display keeps rolling new
            // ones.
            _text.SetLocalizedText("HAT_O_MATIC_RANDOM_HAT_COMBINE&<" + result.Rank + ">&<" + val);
            StartCoroutine(CombineView());
        }
    }

    private IEnumerator CombineView()
    {
        // cycling stops a second call from starting another loop. The loop has no exit and ends
        // only when Unity stops the coroutine, for example when this object is disabled or
        // destroyed.
        if(!cycling)
        {
            cycling = true;
            while(true)
            {

                _result.SetInitialData(null, null, _text.SortingOrder);
                Hat h = Hat.Combination(_hat0, _hat1, _hat2);
                _result.SetHat(h);
                yield return new WaitForSeconds(0.05f);
            }
        }
    }
}
