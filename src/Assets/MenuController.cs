using UnityEngine;
using System.Collections;

[System.Serializable]
public class MenuController : MonoBehaviour
{
    //an array to store the menu and title objects
    public MenuItemScript[] menuItems;
 
    //the index of our current menu item selection
    public int currentMenuItem;
    /// <summary>
    /// Remembers the previous highlight so only that item is cleared.
    /// </summary>
    public int lastMenuItem;
 
    //delay between key input
    public float keyDelay = 0.25f;
     public virtual IEnumerator Start ()
    {
        //start off by selecting the first item in the menu
        menuItems[currentMenuItem].OnSelected(true);
        // currentMenuItem must be a valid index into menuItems here.
        lastMenuItem = currentMenuItem;
         // Runs as a coroutine for as long as this behaviour lives. Moving up wraps to index 3,
         // while moving down wraps by menuItems.Length, so menuItems needs at least four entries.
         while(true)
        {
            //if user pressed the up arrow on the keyboard
            if(Input.GetAxisRaw("Vertical") > 0.9f) {
                //get a ref to our last item so we can clear it's
                //highlighting later on
                lastMenuItem = currentMenuItem;
                //move our cursor up a notch
                currentMenuItem -= 1;
 
                //make sure you don't move off our array
                if(currentMenuItem < 0)
                    //set the cursor to the last item in the list
                    currentMenuItem = 3;
 
                //clear the last highlight
                if(lastMenuItem != currentMenuItem)
                    menuItems[lastMenuItem].OnSelected(false);
 
                //highlight the current selection
                menuItems[currentMenuItem].OnSelected(true);
 
                //pause for a bit so that our selection doesn't
                //zip by too fast
                yield return new WaitForSeconds(keyDelay);
            }
            //if user pressed the down arrow on the keyboard
            else if(Input.GetAxisRaw("Vertical") < -0.9f) {
                //get a ref to our last item so we can clear it's
                //highlighting later on
                lastMenuItem = currentMenuItem;
                //move our cursor down a notch
                currentMenuItem += 1;
 
                //make sure you don't move off our array
                if(currentMenuItem >= menuItems.Length)
                    //set the cursor to the first item in the list
                    currentMenuItem = 0;
 
                //clear the last highlight
                if(lastMenuItem != currentMenuItem)
                    menuItems[lastMenuItem].OnSelected(false);
 
                //highlight the current selection
                menuItems[currentMenuItem].OnSelected(true);
 
                //pause for a bit so that our selection doesn't
                //zip by too fast
                yield return new WaitForSeconds(keyDelay);
            }    
            // Yielding every pass keeps the loop from blocking the frame. After a move, the
            // keyDelay wait comes first, so a held axis repeats every 0.25 s.
            yield return null;
            if(Input.GetButtonDown("Jump")) {
                Debug.Log("Você selecionou a opção" + currentMenuItem);
                // Only item 0 loads a scene; the other choices are just logged.
                if(currentMenuItem == 0)
                    Application.LoadLevel("Jogo");
            }
        }
    }
}
