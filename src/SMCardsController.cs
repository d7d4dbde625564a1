/*
 * Derives from CardsController without changing any of its behavior.
 */
using UnityEngine;

public class SMCardsController : CardsController {
}
