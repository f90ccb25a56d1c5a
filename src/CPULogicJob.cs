/*
 * Chooses the CPU's action for one turn: LoopCount fills Result with a scripted tutorial move, a
 * skill use or a block placement. Placements come from ThinkNextPlace, which, depending on the CPU
 * level, picks at random, scores candidates one move deep with SurroundInfo and FillInfo, or looks
 * two moves deep by simulating the opponent's best reply with the one-move scorer. The scoring
 * searches share one deadline, built from initThinkTime and limitThinkTime. The board is read from
 * the cell list given to the constructor.
 */
using System.Collections; // 汎用集合体(非ジェネリック)
using System.Collections.Generic; // 汎用集合体(ジェネリック)
using UnityEngine; // Unity本体
using System; // エラー
using UnityEngine.UI;

public class CPULogicJob
{
  /// <summary>
  /// Pairs a candidate placement with its score, so the random-pick levels can choose among scored
  /// alternatives.
  /// </summary>
  public class EvalPlaceInfo
  {
    public PlaceInfo placeInfo;
    public int eval;
    public EvalPlaceInfo(PlaceInfo _info, int _eval){
      placeInfo = _info;
      eval = _eval;
    }
  }

  /// <summary>
  /// Scores a placement that encloses empty or enemy cells. Counts are seen from the placing side,
  /// and the Increase fields are differences from the board before placing.
  /// </summary>
  public class SurroundInfo
  {
    public int index;  // placeInfoのリストでのindex
    public int surroundEnemyNum; // 周囲n方向にいる敵の数
    public int surroundEmptyNum; // 周囲n方向にいる空の数
    public int surroundFlagNum; // 周囲n方向にいる旗の数
    public int selfBlockNum; // ブロックの数
    public int enemyIncreaseNum; // 相手石の変化数
    public int selfIncreaseNum; // 自分自身の変化数
    public int selfFlagIncreaseNum;
    public int enemyFlagIncreaseNum;
    public int enemyNum; // おくった後の相手石の数
    public int selfNum; // おくった後の自分の石の数
    public int selfFlagNum;
    public int enemyFlagNum;
    public SurroundInfo(){
    }
    public void OutputLog(){
      string str = "SurroundInfo(" + index + ") : " + Evaluate(true) + ", SEnemy = " + surroundEnemyNum + ", SEmpty = " + surroundEmptyNum + ", SFlag = " + surroundFlagNum + "\n";
      str += "selfIncrease = " + selfIncreaseNum + ", enemyIncrease = " + enemyIncreaseNum + ", selfFlagIncrease = " + selfFlagIncreaseNum + ", enemyFlagIncrease = " + enemyFlagIncreaseNum + "\n";
      str += "enemyNum = " + enemyNum + ", selfNum = " + selfNum + ", enemyFlagNum = " + enemyFlagNum + ", selfFlagNum = " + selfFlagNum;
    }
    /// <summary>
    /// Enclosed cells, not counting flags.
    /// </summary>
    public int SurroundNum(){
      return surroundEmptyNum + surroundEnemyNum;
    }
    /// <summary>
    /// Has three scoring modes. On the last block only the change in cell counts matters, and with
    /// evaluateOnlyCellFlag the totals after placing are used. Otherwise enclosed cells are doubled
    /// (enemy ones fourfold) and the gains are added. Example: 2 empty, 1 enemy and 1 flag
    /// enclosed, 5 own cells gained and 1 enemy cell lost gives (2+2+1)*2+5+1 = 16.
    /// </summary>
    public int Evaluate(bool evaluateOnlyCellFlag = false, bool isLastBlock = false){
      if(isLastBlock)
        return selfIncreaseNum - enemyIncreaseNum;
      if(evaluateOnlyCellFlag)
        return selfNum + selfFlagNum - enemyNum - enemyFlagNum;
      return (surroundEmptyNum + surroundEnemyNum * 2 + surroundFlagNum) * 2 + selfIncreaseNum + selfFlagIncreaseNum - enemyIncreaseNum - enemyFlagIncreaseNum;
    }
  };

  /// <summary>
  /// Scores a placement by count changes alone. It is used for moves that are not already listed as
  /// surround candidates.
  /// </summary>
  public class FillInfo
  {
    public int index;  // placeInfoのリストでのindex
    public int enemyIncreaseNum; // 相手石の変化数
    public int selfIncreaseNum; // 自分自身の変化数
    public int selfFlagIncreaseNum;
    public int enemyFlagIncreaseNum;
    public int enemyNum; // おくった後の相手石の数
    public int selfNum; // おくった後の自分の石の数
    public int selfFlagNum;
    public int enemyFlagNum;
    public FillInfo(){
    }
    public void OutputLog(){
      string str = "FillInfo(" + index + ") : " + Evaluate(true) + ", selfIncrease = " + selfIncreaseNum + ", enemyIncrease = " + enemyIncreaseNum + ", selfFlagIncrease = " + selfFlagIncreaseNum + ", enemyFlagIncrease = " + enemyFlagIncreaseNum + "\n";
      str += "enemyNum = " + enemyNum + ", selfNum = " + selfNum + ", enemyFlagNum = " + enemyFlagNum + ", selfFlagNum = " + selfFlagNum;
    }
    public int Evaluate(bool evaluateOnlyCellFlag = false, bool isLastBlock = false){
      if(isLastBlock)
        return selfIncreaseNum - enemyIncreaseNum;
      if(evaluateOnlyCellFlag)
        return selfNum + selfFlagNum - enemyNum - enemyFlagNum;
      // Matches SurroundInfo's default score without the enclosure bonus, so a fill and a surround
      // with equal gains differ only by that bonus.
      return selfIncreaseNum + selfFlagIncreaseNum - enemyIncreaseNum - enemyFlagIncreaseNum;
    }
  }

  ///////////////////////////////////// 以下共通 /////////////////////////////////////
  private bool isBlack;
  /// <summary>
  /// Blocks the mover may place; each carries the box index that is written into its placements.
  /// </summary>
  private List<BlockSet> sets;
  private List<BlockSet> enemySets;
  private SkillBattleInfo skill;
  private SkillBattleInfo enemySkill;
  private List<CellInfo> cells;
  private CPULevel.Type levelType;
  private int leftBlockNumber;
  private DateTime initThinkTime;
  private CPULogic.TutorialState tutorialState;
  /// <summary>
  /// Only a default: the constructor always overwrites it with _limitThinkTime, in seconds.
  /// </summary>
  private float limitThinkTime = 5f;
  /// <summary>
  /// Only stores the inputs, and no thinking happens until LoopCount is called. The lists are kept
  /// by reference.
  /// </summary>
  public CPULogicJob(bool _isBlack, List<BlockSet> _sets, List<BlockSet> _enemySets, SkillBattleInfo _skill, SkillBattleInfo _enemySkill, List<CellInfo> cellInfoes, CPULevel.Type level, int _leftBlockNumber, CPULogic.TutorialState _tutorialState, DateTime _initThinkTime, float _limitThinkTime, Action<CPULogicJob> callback = null){
    IsEnd = false;
    Count = 0;
    CallBack = callback;
    isBlack = _isBlack;
    sets = _sets;
    enemySets = _enemySets;
    skill = _skill;
    enemySkill = _enemySkill;
    cells = cellInfoes;
    levelType = level;
    leftBlockNumber = _leftBlockNumber;
    initThinkTime = _initThinkTime;
    limitThinkTime = _limitThinkTime;
    tutorialState = _tutorialState;
  }
  /// <summary>
  /// Builds a new Result on each call. Tutorial turns return fixed cells, directions and box
  /// indexes, so the lesson plays the same every time. On the second tutorial turn a skill aimed at
  /// (9,8) is used if a use is left.
  /// </summary>
  public void LoopCount(){
    Result = new CPUAnswer();
    // チュートリアル中の戦略
    if(tutorialState != CPULogic.TutorialState.NoTutorial){
      Result.answerType = CPUAnswer.AnswerType.BLOCK;
      if(tutorialState == CPULogic.TutorialState.Enemy1st){
        Result.placeInfo = new PlaceInfo(BoardUtility.GetCell(11,8,cells), Block.Direction.Agree270, 0);
			}else if(tutorialState == CPULogic.TutorialState.Enemy2nd){
        if(skill.skillCount > 0){
          Result.answerType = CPUAnswer.AnswerType.SKILL;
          Result.skillInfo = new SkillInfo();
          Result.skillInfo.type = skill.skill.type;
          List<IntVector2> points = new List<IntVector2>(){new IntVector2(9,8)};
          Result.skillInfo.points = points;
        }else{
          Result.placeInfo = new PlaceInfo(BoardUtility.GetCell(8,8,cells), Block.Direction.Agree90, 2);
        }
      }else if(tutorialState == CPULogic.TutorialState.Enemy3rd){
        Result.placeInfo = new PlaceInfo(BoardUtility.GetCell(9,9,cells), Block.Direction.Agree0, 1);
      }else if(tutorialState == CPULogic.TutorialState.Enemy4th){
        Result.placeInfo = new PlaceInfo(BoardUtility.GetCell(7,9,cells), Block.Direction.Agree90, 0);
      }
    }else if(ShouldUseSkill()){
      Result.answerType = CPUAnswer.AnswerType.SKILL;
      Result.skillInfo = new SkillInfo();
      List<SkillUtility.TargetInfo> targets = SkillUtility.TargetCells(isBlack, skill.skill.type, cells);
      Result.skillInfo.type = skill.skill.type;
      List<IntVector2> points = new List<IntVector2>();
      if(levelType == CPULevel.Type.Random){
        System.Random r = new System.Random();
        points.Add(targets[r.Next(targets.Count)].target.ToIntVector2());
      }else{
        // Picks the target with the highest weighted score, with flags counting double. Ties keep
        // the earlier target, because only a strictly greater score replaces it. If no score is
        // above zero, a random target is used; ShouldUseSkill has already required at least one
        // target.
        int maxNum = -1; CellInfo maxNumTarget = null;
        foreach(SkillUtility.TargetInfo target in targets){
          int score = target.selfCellIncreaseNum + target.selfFlagIncreaseNum * 2 + target.enemyCellDecreaseNum + target.enemyFlagDecreaseNum * 2;
          if(maxNum >= score)
            continue;
          maxNum = score;
          maxNumTarget = target.target;
        }
        if(maxNum > 0)
          points.Add(maxNumTarget.ToIntVector2());
        else{
          System.Random r = new System.Random();
          points.Add(targets[r.Next(targets.Count)].target.ToIntVector2());
        }
      }
      Result.skillInfo.points = points;
    }else{
      Debug.Log("CPULogicJob : " + levelType);
      Result.answerType = CPUAnswer.AnswerType.BLOCK;
      Result.placeInfo = ThinkNextPlace(isBlack, sets, enemySets, cells, levelType);
    }
  }
  /// <summary>
  /// Set to false by the constructor; LoopCount does not change it.
  /// </summary>
  public bool IsEnd{
    get; set;
  }
  public int Count{
    get; set;
  }
  public Action<CPULogicJob> CallBack{
    get; set;
  }
  public CPUAnswer Result{
    get; set;
  }
  /// <summary>
  /// Never allows a skill for the delegate level, during tutorials, when no uses are left, when
  /// leftBlockNumber equals Player.BlockNumber, or when there is no target. Uses the skill for
  /// certain once the remaining uses reach the blocks left, for example 2 uses with 2 blocks left.
  /// Otherwise a fair coin decides.
  /// </summary>
  private bool ShouldUseSkill(){
    if(levelType == CPULevel.Type.Player1Delegate)
      return false;
    if(tutorialState != CPULogic.TutorialState.NoTutorial) return false;
    if(skill.skillCount <= 0) return false;
    if(leftBlockNumber == Player.BlockNumber) return false;
    List<SkillUtility.TargetInfo> targets = SkillUtility.TargetCells(isBlack, skill.skill.type, cells);
    Debug.Log("ShouldUseSkill: " + targets.Count);
    if(targets.Count <= 0) return false;
    if(skill.skillCount >= leftBlockNumber)
      return true;
    System.Random r = new System.Random();
    if(r.Next(2) == 0)
      return true;
    return false;
  }
  /// <summary>
  /// Gathers every legal placement of every set, tags each with its set's box index, and returns
  /// one uniformly at random, or null when nothing fits. InsertRange at 0 puts later sets first,
  /// which does not change a uniform pick.
  /// </summary>
  private PlaceInfo ThinkCPULevelRandom(bool isBlack, List<BlockSet> sets, List<CellInfo> cellInfoes){
    List<PlaceInfo> placeInfoes = new List<PlaceInfo>();
    foreach(BlockSet set in sets){
      List<PlaceInfo> pls = BoardUtility.PlacableCells(isBlack, set.element, set.elementGroup, cellInfoes, set.blockBoxIndex);
      if(pls.Count == 0) continue;
      foreach(PlaceInfo p in pls)
        p.boxIndex = set.blockBoxIndex;
      placeInfoes.InsertRange(0, pls);
    }
    if(placeInfoes.Count == 0)
      return null;
    System.Random r = new System.Random();
    return placeInfoes[r.Next(placeInfoes.Count)];
  }
  /// <summary>
  /// Applies the difficulty. Level 1 picks any recorded candidate at random, level 2 does so half
  /// the time, and every other level takes the best. infoes also holds weaker candidates, so the
  /// lower levels can play worse moves.
  /// </summary>
  private PlaceInfo SelectThinkCPULevelFirst(List<EvalPlaceInfo> infoes, EvalPlaceInfo bestInfo){
    // No set fits anywhere: no move.
    if(bestInfo == null)
      return null;
    System.Random r = new System.Random();
    if(levelType == CPULevel.Type.ThinkFirstLevel1){
      if(infoes.Count > 0)
        return infoes[r.Next(infoes.Count)].placeInfo;
      else
        return bestInfo.placeInfo;
    }else if(levelType == CPULevel.Type.ThinkFirstLevel2){
      if(infoes.Count > 0 && r.NextDouble() < 0.5f)
        return infoes[r.Next(infoes.Count)].placeInfo;
      else
        return bestInfo.placeInfo;
    }
    return bestInfo.placeInfo;
  }
  /// <summary>
  /// One-move search. For each set it keeps the top two or three surround moves and the top two or
  /// three fill moves and adds all of them to infoes. The first entry of either list becomes the
  /// new best when it beats max. max starts at -100, so early negative scores can still win.
  /// </summary>
  private PlaceInfo ThinkCPULevelFirst(bool isBlack, List<BlockSet> sets, List<CellInfo> cellInfoes, bool evaluateOnlyCellFlag){
    // White placing its final block is treated as the last move, which switches Evaluate to the
    // plain change in counts.
    bool isLastBlock = leftBlockNumber == 1 && isBlack == false;
    List<EvalPlaceInfo> infoes = new List<EvalPlaceInfo>();
    EvalPlaceInfo bestInfo = null;
    int max = -100;
    foreach(BlockSet set in sets){
      List<PlaceInfo> pls = BoardUtility.PlacableCells(isBlack, set.element, set.elementGroup, cellInfoes, set.blockBoxIndex);
      if(pls.Count == 0) continue;
      // A fallback scored 0, so a legal move is still returned if the deadline hits before any
      // scoring.
      if(bestInfo == null){
        bestInfo = new EvalPlaceInfo(pls[0], 0);
        bestInfo.placeInfo.boxIndex = set.blockBoxIndex;
      }
      if(IsTimeLimit())
        return SelectThinkCPULevelFirst(infoes, bestInfo);
      // そこに配置することで周りを囲める、もしくは空きマスを減らせるなら
      List<SurroundInfo> surrounds = CalcSurroundInfo(pls, set.element, isBlack, cellInfoes, evaluateOnlyCellFlag ? 2 : 3, evaluateOnlyCellFlag, isLastBlock);
      foreach(SurroundInfo surround in surrounds)
        surround.OutputLog();
      // Both lists come back sorted best first, so comparing element 0 with max is enough.
      if(surrounds.Count > 0 && surrounds[0].Evaluate(evaluateOnlyCellFlag, isLastBlock) > max){
        PlaceInfo pl = pls[surrounds[0].index];
        pl.boxIndex = set.blockBoxIndex;
        max = surrounds[0].Evaluate(evaluateOnlyCellFlag, isLastBlock);
        infoes.Add(new EvalPlaceInfo(pl, max));
        bestInfo = new EvalPlaceInfo(pl, max);
        for(int i = 1; i < surrounds.Count; ++i){
          PlaceInfo p = pls[surrounds[i].index];
          p.boxIndex = set.blockBoxIndex;
          infoes.Add(new EvalPlaceInfo(p, surrounds[i].Evaluate(evaluateOnlyCellFlag, isLastBlock)));
        }
      }else if(surrounds.Count > 0){
        foreach(SurroundInfo surround in surrounds){
          PlaceInfo p = pls[surround.index];
          p.boxIndex = set.blockBoxIndex;
          infoes.Add(new EvalPlaceInfo(p, surround.Evaluate(evaluateOnlyCellFlag, isLastBlock)));
        }
      }
      // そこに配置することで数が増える
      List<FillInfo> fills = CalcFillInfo(pls, set.element, isBlack, cellInfoes, evaluateOnlyCellFlag ? 2 : 3, infoes, evaluateOnlyCellFlag, isLastBlock);
      foreach(FillInfo fill in fills)
        fill.OutputLog();
      if(fills.Count > 0 && fills[0].Evaluate(evaluateOnlyCellFlag, isLastBlock) > max){
        PlaceInfo pl = pls[fills[0].index];
        pl.boxIndex = set.blockBoxIndex;
        infoes.Add(new EvalPlaceInfo(pl, fills[0].Evaluate(evaluateOnlyCellFlag, isLastBlock)));
        bestInfo = new EvalPlaceInfo(pl, fills[0].Evaluate(evaluateOnlyCellFlag, isLastBlock));
        max = fills[0].Evaluate(evaluateOnlyCellFlag, isLastBlock);
        for(int i = 1; i < fills.Count; ++i){
          PlaceInfo p = pls[fills[i].index];
          p.boxIndex = set.blockBoxIndex;
          infoes.Add(new EvalPlaceInfo(p, fills[i].Evaluate(evaluateOnlyCellFlag, isLastBlock)));
        }
      }else if(fills.Count > 0){
        foreach(FillInfo f in fills){
          PlaceInfo p = pls[f.index];
          p.boxIndex = set.blockBoxIndex;
          infoes.Add(new EvalPlaceInfo(p, f.Evaluate(evaluateOnlyCellFlag, isLastBlock)));
        }
      }
      if(IsTimeLimit())
        return SelectThinkCPULevelFirst(infoes, bestInfo);
    }
    return SelectThinkCPULevelFirst(infoes, bestInfo);
  }
  /// <summary>
  /// Two-move search. Candidates are the top one (light) or two surround and fill moves per set.
  /// For each candidate it builds the board after the move, picks the opponent's reply with
  /// ThinkCPULevelFirst scoring totals, and scores the board after that reply. The move with the
  /// best resulting margin wins, and every deadline check returns the current best and logs the
  /// elapsed seconds.
  /// </summary>
  private PlaceInfo ThinkCPULevelSecond(bool isBlack, List<BlockSet> sets, List<BlockSet> enemySets, List<CellInfo> cellInfoes, bool isLight){
    PlaceInfo bestPlan = null;
    int maxResultIncrease = -1000;
    foreach(BlockSet set in sets){
      List<PlaceInfo> pls = BoardUtility.PlacableCells(isBlack, set.element, set.elementGroup, cellInfoes, set.blockBoxIndex);
      if(pls.Count == 0) continue;
      if(bestPlan == null){
        bestPlan = pls[0];
        bestPlan.boxIndex = set.blockBoxIndex;
      }
      if(IsTimeLimit()){
        ClipboardManager.Instance().AddCPUThinkTime("Initial(" + set.blockBoxIndex + ") " + (DateTime.Now - initThinkTime).TotalSeconds.ToString());
        return bestPlan;
      }

      // そこに配置することで周りを囲める、もしくは空きマスを減らせるなら
      List<SurroundInfo> surrounds = CalcSurroundInfo(pls, set.element, isBlack, cellInfoes, isLight ? 1 : 2, false, false);
      // Kept as placements, not indexes: CalcFillInfo shuffles pls below.
      List<PlaceInfo> candidates = new List<PlaceInfo>();
      foreach(SurroundInfo s in surrounds){
        candidates.Add(pls[s.index]);
      }
      if(IsTimeLimit()){
        ClipboardManager.Instance().AddCPUThinkTime("CalcSurroundInfo(" + set.blockBoxIndex + ") " + (DateTime.Now - initThinkTime).TotalSeconds.ToString());
        return bestPlan;
      }
      // 一個おいたときに増えるブロックの数を数える
      List<EvalPlaceInfo> infoes = new List<EvalPlaceInfo>();
      // A fresh, empty infoes excludes no surround move, so the same placement can appear twice
      // among the candidates.
      List<FillInfo> fills = CalcFillInfo(pls, set.element, isBlack, cellInfoes, isLight ? 1 : 2, infoes, false, false);
      foreach(FillInfo f in fills){
        candidates.Add(pls[f.index]);
      }
      if(IsTimeLimit()){
        ClipboardManager.Instance().AddCPUThinkTime("CalcFillInfo(" + set.blockBoxIndex + ") " + (DateTime.Now - initThinkTime).TotalSeconds.ToString());
        return bestPlan;
      }

      foreach(PlaceInfo pl in candidates){
        var changedBoardInfo = BoardUtility.CreateBoardInfo(pl.cell, set.element, pl.direction, isBlack, cellInfoes, true);
        // The reply search checks the same deadline, so a slow reply can end this loop at the next
        // check.
        PlaceInfo enemyPl = ThinkCPULevelFirst(!isBlack, enemySets, changedBoardInfo.cells, true);
        // enemyPl.boxIndex is used as a position in enemySets, so box indexes must match list
        // order; with no legal reply the board after our move is judged as it is.
        var enemyChangedBoardInfo = enemyPl == null ? changedBoardInfo : BoardUtility.CreateBoardInfo(enemyPl.cell, enemySets[enemyPl.boxIndex].element, enemyPl.direction, !isBlack, changedBoardInfo.cells, true);
        // The margin is black minus white in cells plus flags, flipped for white. Example: 30
        // black and 26 white cells with 2 black and 3 white flags gives 4 - 1 = 3 for black and -3
        // for white.
        int increase = enemyChangedBoardInfo.BlackCellCount() - enemyChangedBoardInfo.WhiteCellCount();
        increase += enemyChangedBoardInfo.BlackFlagCount() - enemyChangedBoardInfo.WhiteFlagCount();
        if(isBlack == false)
          increase *= -1;
        // The strict comparison keeps the earliest candidate on ties, and the starting value of
        // -1000 lets any real margin replace the unscored fallback.
        if(maxResultIncrease < increase){
          maxResultIncrease = increase;
          bestPlan = new PlaceInfo(pl.cell, pl.direction);
          bestPlan.boxIndex = set.blockBoxIndex;
        }
        if(IsTimeLimit()){
          ClipboardManager.Instance().AddCPUThinkTime("index(" + set.blockBoxIndex + ") " + (DateTime.Now - initThinkTime).TotalSeconds.ToString());
          return bestPlan;
        }
      }
    }
    ClipboardManager.Instance().AddCPUThinkTime((DateTime.Now - initThinkTime).TotalSeconds.ToString());
    return bestPlan;
  }
  /// <summary>
  /// Chooses the search by level. ThinkSecond falls back to the one-move search with totals when
  /// white places its last block, since no reply follows. Unknown levels return null.
  /// </summary>
  public PlaceInfo ThinkNextPlace(bool isBlack, List<BlockSet> sets, List<BlockSet> enemySets, List<CellInfo> cellInfoes, CPULevel.Type level){
    if(level == CPULevel.Type.Random || level == CPULevel.Type.Player1Delegate)
      return ThinkCPULevelRandom(isBlack, sets, cellInfoes);
    if(level == CPULevel.Type.ThinkFirst || level == CPULevel.Type.ThinkFirstLevel1 || level == CPULevel.Type.ThinkFirstLevel2){
      return ThinkCPULevelFirst(isBlack, sets, cellInfoes, false);
    }else if(level == CPULevel.Type.ThinkSecond){
      bool isLastBlock = leftBlockNumber == 1 && isBlack == false;
      if(!isLastBlock)
        return ThinkCPULevelSecond(isBlack, sets, enemySets, cellInfoes, false);
      else
        return ThinkCPULevelFirst(isBlack, sets, cellInfoes, true);
    }else if(level == CPULevel.Type.ThinkSecondLight){
      return ThinkCPULevelSecond(isBlack, sets, enemySets, cellInfoes, true);
    }else
      return null;
  }
  /// <summary>
  /// For each placement, marks the block's cells on a board and asks SurroundLogic what they
  /// enclose, dropping placements that enclose no empty or enemy cell. The remaining placements get
  /// counts from a full placement board compared with the current one; they are then sorted best
  /// first and cut to maxNumber.
  /// </summary>
  private List<SurroundInfo> CalcSurroundInfo(List<PlaceInfo> placeInfoes, List<Block.BlockElement> elements, bool isBlack, List<CellInfo> cellInfoes, int maxNumber, bool evaluateOnlyCellFlag, bool isLastBlock){
    List<SurroundInfo> results = new List<SurroundInfo>();
    BoardUtility.BoardNumberInfo current = BoardUtility.GetBoardInfo(cellInfoes);
    for(int i = 0; i < placeInfoes.Count; ++i){
      PlaceInfo placeInfo = placeInfoes[i];
      // おいてみて囲めるやつを探す
      BoardInfo info = CreateBoardInfo(placeInfo, elements, isBlack, cellInfoes);
      SurroundLogic.SurroundInfo surroundInfo = SurroundLogic.SurroundCellInfo(info, isBlack);
      if(surroundInfo.emptyNumber == 0 && surroundInfo.enemyNumber == 0)
        continue;
      SurroundInfo r = new SurroundInfo();
      r.index = i;
      r.surroundEmptyNum = surroundInfo.emptyNumber;
      r.surroundEnemyNum = surroundInfo.enemyNumber;
      r.surroundFlagNum = surroundInfo.flagNumber;
      r.selfBlockNum = elements.Count;
      BoardInfo placedBoard = BoardUtility.CreateBoardInfo(placeInfo.cell, elements, placeInfo.direction, isBlack, cellInfoes, true, true);
      BoardUtility.BoardNumberInfo placedCount = BoardUtility.GetBoardInfo(placedBoard.cells);
      // Self and enemy map by colour: a white mover counts white as self, a black mover counts
      // black.
      r.enemyIncreaseNum = !isBlack ? placedCount.blackCell - current.blackCell : placedCount.whiteCell - current.whiteCell;
      r.selfIncreaseNum = !isBlack ? placedCount.whiteCell - current.whiteCell : placedCount.blackCell - current.blackCell;
      r.enemyFlagIncreaseNum = !isBlack ? placedCount.blackFlag - current.blackFlag : placedCount.whiteFlag - current.whiteFlag;
      r.selfFlagIncreaseNum = !isBlack ? placedCount.whiteFlag - current.whiteFlag : placedCount.blackFlag - current.blackFlag;
      r.enemyNum = !isBlack ? placedCount.blackCell : placedCount.whiteCell;
      r.selfNum = !isBlack ? placedCount.whiteCell : placedCount.blackCell;
      r.enemyFlagNum = !isBlack ? placedCount.blackFlag : placedCount.whiteFlag;
      r.selfFlagNum = !isBlack ? placedCount.whiteFlag : placedCount.blackFlag;
      results.Add(r);
    }
    // Sorts descending by subtracting the scores; index still points into placeInfoes in the order
    // it was passed.
    results.Sort((SurroundInfo a, SurroundInfo b) => {return b.Evaluate(evaluateOnlyCellFlag, isLastBlock) - a.Evaluate(evaluateOnlyCellFlag, isLastBlock);});
    if(results.Count > maxNumber){
      return results.GetRange(0, maxNumber);
    }else{
      return results;
    }
  }
  /// <summary>
  /// The same set, direction and anchor cell mean the same move.
  /// </summary>
  private bool IsEqualPlaceInfo(PlaceInfo a, PlaceInfo b){
    if(a.boxIndex != b.boxIndex)
        return false;
    if(a.direction != b.direction)
      return false;
    if(a.cell.x != b.cell.x)
      return false;
    if(a.cell.y != b.cell.y)
      return false;
    return true;
  }
  private bool ExistPlaceInfo(List<EvalPlaceInfo> targets, PlaceInfo a){
    foreach(var b in targets){
      if(IsEqualPlaceInfo(b.placeInfo, a))
        return true;
    }
    return false;
  }
  /// <summary>
  /// Scores every placement not already in targets, in random order, so equal scores are not always
  /// cut the same way at maxNumber. Shuffle reorders placeInfoes itself, and index refers to that
  /// new order.
  /// </summary>
  private List<FillInfo> CalcFillInfo(List<PlaceInfo> placeInfoes, List<Block.BlockElement> elements, bool isBlack, List<CellInfo> cellInfoes, int maxNumber, List<EvalPlaceInfo> targets, bool evaluateOnlyCellFlag, bool isLastBlock){
    BoardUtility.BoardNumberInfo current = BoardUtility.GetBoardInfo(cellInfoes);
    List<FillInfo> fillInfoes = new List<FillInfo>();
    List<PlaceInfo> shuffled = Shuffle(placeInfoes);
    for(int i = 0; i < shuffled.Count; ++i){
      if(ExistPlaceInfo(targets, shuffled[i]))
        continue;
      PlaceInfo placeInfo = shuffled[i];
      BoardInfo placedBoard = BoardUtility.CreateBoardInfo(placeInfo.cell, elements, placeInfo.direction, isBlack, cellInfoes, true, true);
      BoardUtility.BoardNumberInfo placedCount = BoardUtility.GetBoardInfo(placedBoard.cells);
      {
        FillInfo f = new FillInfo();
        f.enemyIncreaseNum = !isBlack ? placedCount.blackCell - current.blackCell : placedCount.whiteCell - current.whiteCell;
        f.selfIncreaseNum = !isBlack ? placedCount.whiteCell - current.whiteCell : placedCount.blackCell - current.blackCell;
        f.enemyFlagIncreaseNum = !isBlack ? placedCount.blackFlag - current.blackFlag : placedCount.whiteFlag - current.whiteFlag;
        f.selfFlagIncreaseNum = !isBlack ? placedCount.whiteFlag - current.whiteFlag : placedCount.blackFlag - current.blackFlag;
        f.enemyNum = !isBlack ? placedCount.blackCell : placedCount.whiteCell;
        f.selfNum = !isBlack ? placedCount.whiteCell : placedCount.blackCell;
        f.enemyFlagNum = !isBlack ? placedCount.blackFlag : placedCount.whiteFlag;
        f.selfFlagNum = !isBlack ? placedCount.whiteFlag : placedCount.blackFlag;
        f.index = i;
        fillInfoes.Add(f);
      }
    }
    fillInfoes.Sort((FillInfo a, FillInfo b) => {return b.Evaluate(evaluateOnlyCellFlag, isLastBlock) - a.Evaluate(evaluateOnlyCellFlag, isLastBlock);});
    if(fillInfoes.Count > maxNumber){
      return fillInfoes.GetRange(0, maxNumber);
    }else{
      return fillInfoes;
    }
  }
  /// <summary>
  /// Board used for the surround test. Each element's cell, found by CalcPosition from the anchor
  /// and direction, is set to the mover's colour with its isBan flag.
  /// </summary>
  private BoardInfo CreateBoardInfo(PlaceInfo placeInfo, List<Block.BlockElement> elements, bool isBlack, List<CellInfo> cellInfoes){
    BoardInfo info = new BoardInfo(cellInfoes);
    foreach(Block.BlockElement e in elements){
      IntVector2 point = BoardUtility.CalcPosition(placeInfo.cell.x, placeInfo.cell.y, e, placeInfo.direction);
      if(isBlack)
        info.SetCell(point.x, point.y, Cell.State.Black, e.isBan);
      else
        info.SetCell(point.x, point.y, Cell.State.White, e.isBan);
    }
    return info;
  }
  // 雑にやったけど動くからいいでしょ
  public static List<PlaceInfo> Shuffle(List<PlaceInfo> aList)
  {
    // Fisher–Yates shuffle done in place, returning the same list. Each step swaps position i with
    // a random position from i to the end; with 4 items and i = 1, rand is 1 plus a value from 0
    // to 2.
    System.Random provider = new System.Random();
    PlaceInfo swap;

    int cnt = aList.Count;
    for (int i = 0; i < cnt; i++)
    {
      int rand = i + (int)(provider.NextDouble() * (cnt - i));
      swap = aList[rand];
      aList[rand] = aList[i];
      aList[i] = swap;
    }
    return aList;
  }
  /// <summary>
  /// Returns true once the time elapsed since initThinkTime exceeds limitThinkTime. With a 5-second
  /// limit, 5.2 seconds elapsed returns true and exactly 5 does not.
  /// </summary>
  private bool IsTimeLimit(){
    TimeSpan span = DateTime.Now - initThinkTime;
    return limitThinkTime < span.TotalSeconds;
  }
}
