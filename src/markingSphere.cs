/*
 * Drives a coloured marking ball that fights over tiles and other balls by colour. On a collision
 * it asks gameControl to recolour a tile of another colour. Against a ball of another colour it
 * scores both colours inside a nearby sphere and recolours the weaker ball. startExted runs two
 * coroutines: delayedSleep returns the ball to GameObjectPool after a random delay, and
 * extendInfluence claims at most one tile in range every few seconds while this colour already
 * holds a majority there, moving property value in gameControl and telling the player and the game
 * state. stopExted halts the claiming and clears tilesTaken, and colours are compared throughout
 * as Color.ToString() text.
 */
using System.Runtime.CompilerServices;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class markingSphere : MonoBehaviour
{
    // Fields
    private float roofheigt;
    private GameObject player;
    public GameObject gameState;
    public bool routineStarted = false;
    /// <summary>
    /// Tiles claimed since the last start; extendInfluence stops once this exceeds MaxTilesTaken,
    /// and stopExted sets it back to 0.
    /// </summary>
    public int tilesTaken = 0;
    /// <summary>
    /// Random.Range with ints excludes the upper bound, so this is 3 to 6, or fixed at 5 in
    /// multiplayer.
    /// </summary>
    private int MaxTilesTaken;
    private bool Waiter = true;
    /// <summary>
    /// The player's colour as ToString() text, matched against the claiming colour and the previous
    /// owner's text in extendInfluence.
    /// </summary>
    private string gamerColor;
    public bool gametypemultiplayer = false;

    // Methods

    private IEnumerator delayedSleep()
    {
        // The float Range gives 12 to 22 seconds. The ball is recycled after that even if claiming
        // has stopped, because stopExted does not stop this coroutine.
        yield return new WaitForSeconds(UnityEngine.Random.Range(12f, 22f));
        this.KillSelf();
    }

    private void KillSelf()
    {
        GameObjectPool.Recycle(base.gameObject);
    }

    private void OnCollisionEnter(UnityEngine.Collision hit)
    {
        string tag = hit.gameObject.tag;
        // The radius is fixed at 40 in multiplayer; otherwise a fresh 30 to 50 is drawn on each
        // collision.
        float contestRadius = 40f;
        if (!this.gametypemultiplayer)
        {
            contestRadius = UnityEngine.Random.Range(30f, 50f);
        }
        if (this.gameState == null)
        {
            this.gameState = GameObject.FindGameObjectWithTag("GameController");
        }
        if (tag == "tak")
        {
            string tileColor = hit.gameObject.renderer.material.color.ToString();
            string ballColor = base.gameObject.renderer.material.color.ToString();
            if (tileColor != ballColor)
            {
                gameState.GetComponent<gameControl>().changeTileColor(hit.gameObject, base.gameObject.renderer.material.color);
                return;
            }
        }
        if (tag == "markingball")
        {
            int hitBalls = 0;
            int myBalls = 0;
            int myTiles = 0;
            int hitTiles = 0;
            // Both balls get this callback. Once one of them has recoloured, the other sees
            // matching colours and skips its own contest.
            if (hit.gameObject.renderer.material.color != base.gameObject.renderer.material.color)
            {
                // Each side scores balls × tiles of its colour within the radius, and the two
                // touching balls are inside the sphere themselves. Example: 3 of my balls and 4 of
                // my tiles score 12, against 2 × 5 = 10, so the hit ball takes my colour. A side
                // with no tiles scores 0 whatever its ball count.
                Collider[] colliderArray = Physics.OverlapSphere(base.gameObject.transform.position, contestRadius);
                // No colour changes during the scan, so both sides' colours are read once.
                string myColor = base.gameObject.renderer.material.color.ToString();
                string hitColor = hit.gameObject.renderer.material.color.ToString();
                foreach (Collider collider in colliderArray)
                {
                    if (collider.gameObject.tag == "markingball")
                    {
                        string colliderColor = collider.gameObject.renderer.material.color.ToString();
                        if (colliderColor == myColor)
                        {
                            myBalls++;
                        }
                        if (colliderColor == hitColor)
                        {
                            hitBalls++;
                        }
                    }
                    if (collider.gameObject.tag == "tak")
                    {
                        string colliderColor = collider.gameObject.renderer.material.color.ToString();
                        if (colliderColor == myColor)
                        {
                            myTiles++;
                        }
                        if (colliderColor == hitColor)
                        {
                            hitTiles++;
                        }
                    }
                }
                // The scores are compared once every collider is counted; equal scores change
                // nothing.
                if ((myBalls * myTiles) < (hitBalls * hitTiles))
                {
                    base.gameObject.renderer.material.color = hit.gameObject.renderer.material.color;
                }
                if ((myBalls * myTiles) > (hitBalls * hitTiles))
                {
                    hit.gameObject.renderer.material.color = base.gameObject.renderer.material.color;
                }
            }
        }
    }

    private IEnumerator resetTimer()
    {
        yield return new WaitForSeconds(10f);
        this.Waiter = false;
    }

    private void Start()
    {
        this.player = GameObject.FindGameObjectWithTag("Player");
        this.gameState = GameObject.FindGameObjectWithTag("GameController");
        base.GetComponent<UnityEngine.Light>().range = UnityEngine.Random.Range(12f, 24f);
        base.GetComponent<UnityEngine.Light>().intensity = UnityEngine.Random.Range(1f, 3f);
        this.MaxTilesTaken = UnityEngine.Random.Range(3, 7);
        if (this.gametypemultiplayer)
        {
            this.MaxTilesTaken = 5;
        }
        // This needs a Player-tagged object that carries mouseTouch.
        this.gamerColor = this.player.GetComponent<mouseTouch>().gamerColor.ToString();
    }

    public void startExted()
    {
        // delayedSleep starts on every call, so repeated calls run several timers, and the
        // earliest one to finish recycles the ball.
        base.StartCoroutine("delayedSleep");
        if (!this.routineStarted)
        {
            this.routineStarted = true;
        }
        // It is started by name so that stopExted can end it with StopCoroutine(string), which
        // only reaches coroutines started by name.
        base.StartCoroutine("extendInfluence");
    }

    public void stopExted()
    {
        base.StopCoroutine("extendInfluence");
        this.routineStarted = false;
        // Clearing the count gives the next startExted a full quota of claims.
        this.tilesTaken = 0;
    }

    private IEnumerator extendInfluence()
    {
        // Sent to updateColorList as [claiming colour, previous owner].
        string[] colorlist = new string[2];
        // Single player uses a fixed range of 60, 5 passes and 5-second waits; multiplayer draws
        // new values on each run, for example 3 to 6 passes.
        float iRange = !this.gametypemultiplayer ? 60f : UnityEngine.Random.Range(40f, 80f);
        int iTirations = !this.gametypemultiplayer ? 5 : UnityEngine.Random.Range(3, 7);
        float iWait = !this.gametypemultiplayer ? 5f : UnityEngine.Random.Range(3f, 7f);
        int i = 0;
        while (i < iTirations)
        {
            yield return new WaitForSeconds(iWait);
            // The colour is read on each pass, so a ball that a contest recoloured claims for its
            // new colour.
            string myColor = base.gameObject.renderer.material.color.ToString();
            bool gotit = false;
            Collider[] hitColliders = Physics.OverlapSphere(base.gameObject.transform.position, iRange);
            int totalTiles = 0;
            int myTiles = 0;
            foreach (Collider collider in hitColliders)
            {
                if (collider.gameObject.tag == "minaret")
                {
                    // A minaret anywhere in range ends the claiming.
                    this.stopExted();
                }
                if (collider.gameObject.tag == "tak")
                {
                    totalTiles++;
                    if (collider.GetComponent<tile>().controlledBy == myColor)
                    {
                        myTiles++;
                    }
                }
            }
            // This is also true with no tiles in range (0 == 0), so an empty area ends the run
            // too.
            if (myTiles == totalTiles)
            {
                this.stopExted();
            }
            // Integer halving: with 7 tiles in range, 7/2 = 3, so at least 4 must already be this
            // colour before another is taken.
            if (myTiles > (totalTiles / 2))
            {
                foreach (Collider collider2 in hitColliders)
                {
                    // gotit limits each pass to one claim: the first tile, in collider order, that
                    // this colour does not hold.
                    if (((collider2.gameObject.tag == "tak") && !gotit) && (collider2.GetComponent<tile>().controlledBy != myColor))
                    {
                        this.tilesTaken++;
                        gotit = true;
                        colorlist[0] = myColor;
                        colorlist[1] = collider2.GetComponent<tile>().controlledBy;
                        // An unowned tile has an empty controlledBy and is reported as
                        // Color.clear's text, so the list always carries a colour string.
                        if (collider2.GetComponent<tile>().controlledBy == string.Empty)
                        {
                            colorlist[1] = Color.clear.ToString();
                        }
                        this.player.GetComponent<mouseTouch>().foreginColor = base.gameObject.renderer.material.color;
                        this.player.SendMessage("addSphere", collider2.gameObject, SendMessageOptions.DontRequireReceiver);
                        // Property moves only for tiles that are worth something. The player's
                        // total drops when the player's colour loses the tile and rises when it
                        // gains it.
                        if (collider2.gameObject.GetComponent<tile>().propertyValue > 0)
                        {
                            if (colorlist[1] == this.gamerColor)
                            {
                                this.gameState.GetComponent<gameControl>().propertyValue -= collider2.gameObject.GetComponent<tile>().propertyValue;
                            }
                            if (colorlist[0] == this.gamerColor)
                            {
                                this.gameState.GetComponent<gameControl>().propertyValue += collider2.gameObject.GetComponent<tile>().propertyValue;
                                // The float casts keep the ratio fractional: 30 owned of 100 in
                                // total gives 0.9 − 0.3 = 0.6.
                                this.gameState.GetComponent<gameControl>().ballRegenerationSpeed = 0.9f - (((float) this.gameState.GetComponent<gameControl>().propertyValue) / ((float) this.gameState.GetComponent<gameControl>().totalPropertyValue));
                            }
                            this.gameState.SendMessage("updateColorList", colorlist, SendMessageOptions.DontRequireReceiver);
                        }
                        // Ownership and colour are updated on every claim, including tiles with no
                        // property value.
                        collider2.GetComponent<tile>().controlledBy = myColor;
                        collider2.GetComponent<tile>().renderer.material.color = base.gameObject.renderer.material.color;
                    }
                }
            }
            // The test is strictly greater, so with a cap of 3 the run stops after the fourth
            // claim.
            if (this.tilesTaken > this.MaxTilesTaken)
            {
                this.stopExted();
            }
            i++;
        }
    }
}
