// Stand-in for Tatting's MeshText, a text renderer: it holds the text and draws nothing.
using UnityEngine;

namespace Tatting;

public class MeshText : MonoBehaviour
{
	public string Text;
}
