/*
 * Game services class that adds nothing to GoogleGameServices.
 */
using UnityEngine ;

public class GameServices : GoogleGameServices {

}
