/*
 * Empty component with no behaviour of its own.
 */
using UnityEngine;

namespace BeastBreaker.UI {

  public class TurnUI : MonoBehaviour {
  }

}
