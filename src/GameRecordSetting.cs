/*
 * Writes a player's action into the game record by colour. The player whose turn it is (OnPlayer1
 * or OnPlayer2) is mapped to black or white through Player1IsBlack, and the move goes to
 * GameRecordCreator under that colour. In any other game state nothing is added.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameRecordSetting : MonoBehaviour
{
    public void BlockRecord(int x, int y, Block.Direction direction, int boxIndex)
    {
        Player player1 = GameManager.Instance().Player1;
        Player player2 = GameManager.Instance().Player2;

        if(GameManager.Instance().gameState == GameManager.GameState.OnPlayer1)
        {
            // Card type and experience are read from the block currently in the chosen box, so
            // this has to run before that box receives its next block.
            int cardExp = player1.BlockBoxes()[boxIndex].currentBlock.cardExp;
            BlockType.CardType cardType = player1.BlockBoxes()[boxIndex].currentBlock.cardType;

            // When player 1 is black, player 1's moves are recorded as black; player 2's moves
            // below get the opposite colour.
            if(GameManager.Instance().playerSetting.Player1IsBlack())
            {
                GameRecordCreator.Instance().AddBlackBlock(cardType, cardExp, boxIndex, x, y, direction);
            }
            else
            {
                GameRecordCreator.Instance().AddWhiteBlock(cardType, cardExp, boxIndex, x, y, direction);
            }
        }
        else if(GameManager.Instance().gameState == GameManager.GameState.OnPlayer2)
        {
            int cardExp = player2.BlockBoxes()[boxIndex].currentBlock.cardExp;
            BlockType.CardType cardType = player2.BlockBoxes()[boxIndex].currentBlock.cardType;
            if(GameManager.Instance().playerSetting.Player1IsBlack())
            {
                GameRecordCreator.Instance().AddWhiteBlock(cardType, cardExp, boxIndex, x, y, direction);
            }
            else
            {
                GameRecordCreator.Instance().AddBlackBlock(cardType, cardExp, boxIndex, x, y, direction);
            }
        }
    }

    public void SkillRecord(SkillType.Type skillType, CellInfo userTargetCellInfo, List<CellInfo> cellInfoes)
    {
        List<IntVector2> skillTargetPosition = new List<IntVector2>();
        // Only the cell the user targeted is recorded, as a one-element list.
        skillTargetPosition.Add(userTargetCellInfo.ToIntVector2());

        Player player1 = GameManager.Instance().Player1;
        Player player2 = GameManager.Instance().Player2;

        if(GameManager.Instance().gameState == GameManager.GameState.OnPlayer1)
        {
            if(GameManager.Instance().playerSetting.Player1IsBlack())
            {
                GameRecordCreator.Instance().AddBlackSkill(skillType, skillTargetPosition);
            }
            else
            {
                GameRecordCreator.Instance().AddWhiteSkill(skillType, skillTargetPosition);
            }
        }
        else if(GameManager.Instance().gameState == GameManager.GameState.OnPlayer2)
        {
            if(GameManager.Instance().playerSetting.Player1IsBlack())
            {
                GameRecordCreator.Instance().AddWhiteSkill(skillType, skillTargetPosition);
            }
            else
            {
                GameRecordCreator.Instance().AddBlackSkill(skillType, skillTargetPosition);
            }
        }

        // The in-progress record is saved after every skill, even when the game state matched
        // neither player; BlockRecord does not save.
        GameRecordCreator.Instance().SaveRecordOnWay();
    }
}
