/*
 * Unity MonoBehaviour whose constructor, Start and Update contain no statements.
 */
using UnityEngine;

public class AdsDownloader : MonoBehaviour
{
	public AdsDownloader() { }
    private void Start()
    {

        


    }
    private void Update()
    {
        
    }
}
