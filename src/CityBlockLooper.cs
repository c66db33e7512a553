/*
 * Scrolls a row of city blocks to the left each frame while looping is on. Any block that passes
 * beyond the left edge of the camera view jumps behind its predecessor, so the row repeats. Start
 * records each block's start position and its gap to its predecessor. StartLooping begins the
 * movement. StopLooping switches to a finishing mode in which blocks keep moving until they settle
 * at their start positions. When the third block is within 0.5 units of its start, every block
 * snaps to its start x, looping stops and the main animator plays "EndingHeliDescend".
 */
using UnityEngine;
using System.Collections.Generic;

public class CityBlockLooper : MonoBehaviour {

    public bool looping;

    /// <summary>
    /// Units per second along x, where negative moves left; for example, -15 at 60 fps moves each
    /// block 0.25 units per frame.
    /// </summary>
    public float LoopSpeed = -15f;
    private Vector3 cityBlockDisplacement = Vector3.zero;
    
    public List<CityBlock> cityBlocks;

    public SpriteRenderer sr;

    /// <summary>
    /// How far past the left screen edge a block must travel before it wraps; Start sets it to the
    /// sprite's width plus 1.
    /// </summary>
    private float offScreenOffset;

    /// <summary>
    /// Set only by StopLooping; nothing in this class clears it again.
    /// </summary>
    private bool finishLooping;

    public Animator mainAnimator;

    private float leftMax;

	void Start () {

        leftMax = 0;
        foreach (CityBlock c in cityBlocks)
        {
            // The gap is measured against the predecessor's x. If it comes out negative, because
            // the predecessor lies to the right (as when the leftmost block's predecessor is the
            // rightmost one), 39 is used instead.
            c.distanceToPreviousBlock = c.cityBlockTransform.position.x - c.previousCityBlock.position.x;
            if (c.distanceToPreviousBlock < 0)
                c.distanceToPreviousBlock = 39f;
            c.startPos = c.cityBlockTransform.position;

            if (leftMax == 0) leftMax = c.cityBlockTransform.position.x;
            else if (c.cityBlockTransform.position.x < leftMax) leftMax = c.cityBlockTransform.position.x;
        }

        offScreenOffset = sr.bounds.size.x + 1f;

	}
	
	void Update () {
        if (looping)
        {


            // Only x is written, so y and z stay zero and adding this vector moves blocks
            // horizontally.
            cityBlockDisplacement.x = LoopSpeed * Time.deltaTime;

            foreach (CityBlock c in cityBlocks)
            {
                if (!finishLooping)
                {
                    c.cityBlockTransform.position += cityBlockDisplacement;
                }
                else
                {
                    // In finishing mode, a block right of its start moves left but is clamped at
                    // its start x. A block more than 0.1 left of its start keeps moving and will
                    // wrap. A block within 0.1 left of its start stays put.
                    if (c.cityBlockTransform.position.x > c.startPos.x)
                    {
                        c.cityBlockTransform.position = new Vector3(Mathf.Clamp(c.cityBlockTransform.position.x + cityBlockDisplacement.x, c.startPos.x, 10000), 
                    c.cityBlockTransform.position.y, c.cityBlockTransform.position.z);
                    }
                    else if (c.cityBlockTransform.position.x < c.startPos.x -0.1f)
                    {
                        c.cityBlockTransform.position += cityBlockDisplacement;
                    }

                    

                    if(c.cityBlockTransform.position.x < c.startPos.x)
                    {
                        // In finishing mode the wrap check is applied only to blocks that are left
                        // of their start.
                        if (c.cityBlockTransform.position.x < Camera.main.ScreenToWorldPoint(Vector3.zero).x - offScreenOffset)
                        {
                            c.cityBlockTransform.position = new Vector3(c.previousCityBlock.position.x + c.distanceToPreviousBlock,
                                c.cityBlockTransform.position.y, c.cityBlockTransform.position.z);
                        }
                    }
                    
                    
                }
            }


            // Needs at least three blocks, since index 2 is the one that decides when the row has
            // settled.
            if (finishLooping && Vector3.Distance(cityBlocks[2].cityBlockTransform.position, cityBlocks[2].startPos) < 0.5f)
            {
                looping = false;

                foreach (CityBlock c in cityBlocks)
                {
                    // Snapping clears the leftover offset of up to 0.5 units, so every block ends
                    // exactly at its recorded start x.
                    c.cityBlockTransform.position = new Vector3(c.startPos.x, c.cityBlockTransform.position.y, c.cityBlockTransform.position.z);
                }

                mainAnimator.Play("EndingHeliDescend");

                return;
            }
            else if (!finishLooping)
            {
                 

                // Wrapping runs after every block has moved this frame, so a wrapped block lands
                // exactly distanceToPreviousBlock to the right of its predecessor's current
                // position.
                foreach (CityBlock c in cityBlocks)
                {
                    // ScreenToWorldPoint(Vector3.zero) gives the world x of the bottom-left corner
                    // of the screen.
                    if (c.cityBlockTransform.position.x < Camera.main.ScreenToWorldPoint(Vector3.zero).x - offScreenOffset)
                    {
                        c.cityBlockTransform.position = new Vector3(c.previousCityBlock.position.x + c.distanceToPreviousBlock,
                            c.cityBlockTransform.position.y, c.cityBlockTransform.position.z);
                    }
                }
            }
            
            
        }
	
	}

    public void StartLooping()
    {
        looping = true;
    }

    public void StopLooping()
    {
        // Does not stop at once; Update keeps moving blocks until they settle at their starts.
        finishLooping = true;
    }
}

[System.Serializable]
public class CityBlock
{
    public Vector3 startPos;
    public Transform cityBlockTransform;
    public Transform previousCityBlock;
    public float distanceToPreviousBlock;
}
