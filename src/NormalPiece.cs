using UnityEngine;

/// <summary>
/// Plain coloured piece: it matches by colour and has no power (the PieceDefinition defaults).
/// </summary>
[AddComponentMenu("JMF/Pieces/NormalPiece")]
public class NormalPiece : PieceDefinition
{
}
