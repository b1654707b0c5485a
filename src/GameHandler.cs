/*
 * Declares a type whose Action method has an empty body.
 */
using UnityEngine;

public class GameHandler {
    public void Action() {
    }
}
