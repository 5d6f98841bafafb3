/*
 * Runs one frame of the Spacejack card table on each call to Process. It reads the clock once,
 * picks work by the shared SpacejackGameState mode and phase, runs the human seat through menu
 * actions and the computer seats through ProcessOtherDraws and ProcessOtherBets, and then advances
 * the card and bet animations. All game data lives in static state (SpacejackGameState, GameState,
 * ProgramState), and which menu actions are offered lives in Sdars.availableActions. This class
 * owns only its timer timestamps and the injected input and beeper. The code here moves the phase
 * from player walk to shuffle, start, deal and draw, sends the game to reap once all but one seat
 * has folded, and returns from reap to shuffle.
 */
using System;

namespace Game.Spacejack
{
    class SpacejackProcessor
    {
        /// <summary>
        /// Each timestamp belongs to one timer below and holds the clock reading when that timer
        /// last fired. They start at zero, so each timer's first check compares the clock against
        /// its bare interval.
        /// </summary>
        long lastIntroTickTime;
        long lastPlayerWalkTickTime;
        long lastShuffleTickTime;
        long lastDealTickTime;
        long lastVerticalMoveTickTime;
        long lastHorizontalMoveTickTime;
        long lastVerticalBetMoveTickTime;
        long lastHorizontalBetMoveTickTime;
        long lastWindowTime;
        readonly Random random;

        readonly Beeper beeper;
        readonly Input input;

        public SpacejackProcessor(Input input, Beeper beeper)
        {
            this.input = input;
            this.beeper = beeper;
            random = new Random();
        }

        public void Process()
        {
            // Read once so that every timer in this call compares against the same instant.
            long currentTime = ProgramUtil.GetMillis();
            switch (SpacejackGameState.mode)
            {
                case SpacejackConstant.MODE_INTRO:
                    ProcessIntroTimer(currentTime);
                    break;
                case SpacejackConstant.MODE_GAME:
                    // While help is shown, phase logic, the haltTicks countdown and all movement
                    // are suspended, not just input.
                    if (SpacejackGameState.showHelp)
                    {
                        ProcessHelpControls();
                    }
                    else
                    {
                        ProcessGameControls();
                        switch (SpacejackGameState.phase)
                        {
                            case SpacejackConstant.PHASE_PLAYER_WALK:
                                ProcessPlayerWalkTimer(currentTime);
                                break;
                            case SpacejackConstant.PHASE_SHUFFLE:
                                ProcessShuffleTimer(currentTime);
                                break;
                            case SpacejackConstant.PHASE_START:
                                ProcessStartControls();
                                break;
                            case SpacejackConstant.PHASE_DEAL:
                                ProcessDealTimer(currentTime);
                                break;
                            case SpacejackConstant.PHASE_DRAW:
                                // Sets the draw menu flags. 124 is handled as Hit below and is
                                // offered only on the human's turn while the hand has fewer than
                                // FOLD_SIZE cards and is not folded. 125 (Stay) and 126 (Fold)
                                // only need it to be the human's turn.
                                Sdars.availableActions[124] = SpacejackGameState.turn == SpacejackConstant.PLAYER && SpacejackUtil.GetHandSize(SpacejackConstant.PLAYER) < SpacejackConstant.FOLD_SIZE && !SpacejackGameState.folds[SpacejackConstant.PLAYER];
                                Sdars.availableActions[125] = SpacejackGameState.turn == SpacejackConstant.PLAYER;
                                Sdars.availableActions[126] = SpacejackGameState.turn == SpacejackConstant.PLAYER;
                                // haltTicks counts Process calls, not milliseconds. While it is
                                // positive no seat acts, which spaces out consecutive moves.
                                if (SpacejackGameState.haltTicks <= 0)
                                {
                                    if (SpacejackGameState.turn == SpacejackConstant.PLAYER)
                                    {
                                        ProcessDrawControls();
                                    }
                                    else
                                    {
                                        ProcessOtherDraws();
                                    }
                                }
                                break;
                            case SpacejackConstant.PHASE_BET:
                                // 98 (Raise) needs at least MIN_BET chits, 99 (Lower) needs the
                                // bet to be above lastBet plus MIN_BET, and 128 (Bet) needs a
                                // human who has not folded.
                                Sdars.availableActions[98] = SpacejackGameState.turn == 0 && GameState.chits >= SpacejackConstant.MIN_BET;
                                Sdars.availableActions[99] = SpacejackGameState.turn == 0 && SpacejackGameState.bet > (SpacejackGameState.lastBet + SpacejackConstant.MIN_BET);
                                Sdars.availableActions[128] = SpacejackGameState.turn == 0 && !SpacejackGameState.folds[SpacejackConstant.PLAYER];
                                Sdars.availableActions[126] = SpacejackGameState.turn == SpacejackConstant.PLAYER;
                                if (SpacejackGameState.haltTicks <= 0)
                                {
                                    if (SpacejackGameState.turn == SpacejackConstant.PLAYER)
                                    {
                                        ProcessBetControls();
                                    }
                                    else
                                    {
                                        ProcessOtherBets();
                                    }
                                }
                                break;
                            case SpacejackConstant.PHASE_REAP:
                                // Both reap methods run on every call during reap. After the first
                                // call the pot is no longer positive, so later calls change
                                // nothing.
                                if (SpacejackGameState.winner == SpacejackConstant.PLAYER)
                                {
                                    ProcessReap();
                                }
                                else
                                {
                                    ProcessOtherReap();
                                }
                                ProcessReapControls();
                                break;
                        }
                        // Decrementing after the phase work means a halt set during this call is
                        // already one lower when the next call checks it.
                        if (SpacejackGameState.haltTicks > 0)
                        {
                            SpacejackGameState.haltTicks--;
                        }
                        // Cards and the bet marker keep sliding in every game phase, so their
                        // motion overlaps dealing and turns.
                        ProcessCardMoveTimer(currentTime);
                        ProcessBetMoveTimer(currentTime);
                    }
                    break;
                // Win mode runs no game logic; only the window scaling below keeps running.
                case SpacejackConstant.MODE_WIN:
                    break;
            }
            ProcessWindowScaling(currentTime);
        }

        /// <summary>
        /// Closes the help overlay, either through the help menu's action 19 or through the x or h
        /// key.
        /// </summary>
        private void ProcessHelpControls()
        {
            if (Sdars.GetAction(Sdars.SPACEJACK_HELP_MENU) == 19)
            {
                beeper.BeepMessage();
                SpacejackGameState.showHelp = false;
            }
            if (input.xKey || input.hKey)
            {
                beeper.BeepMessage();
                // The key path writes lastAction itself, whereas the menu path got 19 from
                // GetAction.
                Sdars.lastAction = 19; // Hide window
                SpacejackGameState.showHelp = false;
            }
        }

        private void ProcessGameControls()
        {
            // Exit (19) is offered only in phases where no hand is being dealt, drawn or bet on.
            Sdars.availableActions[19] = SpacejackGameState.phase == SpacejackConstant.PHASE_PLAYER_WALK || SpacejackGameState.phase == SpacejackConstant.PHASE_SHUFFLE || SpacejackGameState.phase == SpacejackConstant.PHASE_START || SpacejackGameState.phase == SpacejackConstant.PHASE_REAP;
            switch (Sdars.GetAction(Sdars.SPACEJACK_GENERAL_MENU))
            {
                case 19: // Exit
                    beeper.BeepMessage();
                    SpacejackUtil.End();
                    GameState.menuChoice = 0;
                    GameState.room = ProgramConstant.ROOM_STARTRON;
                    break;
                case 127:
                    beeper.BeepMessage();
                    // Resetting the scale to 0 lets ProcessWindowScaling grow the help window back
                    // up from nothing.
                    GameState.windowScale = 0;
                    SpacejackGameState.showHelp = true;
                    break;
            }
        }

        /// <summary>
        /// Advances introTicks by one per INTRO_TICK_MILLIS until it reaches INTRO_TICKS. One more
        /// firing after that switches to game mode, so from zero the intro lasts INTRO_TICKS + 1
        /// intervals.
        /// </summary>
        private void ProcessIntroTimer(long currentTime)
        {
            if (currentTime >= lastIntroTickTime + SpacejackConstant.INTRO_TICK_MILLIS)
            {
                if (SpacejackGameState.introTicks < SpacejackConstant.INTRO_TICKS)
                {
                    SpacejackGameState.introTicks++;
                }
                else
                {
                    SpacejackGameState.mode = SpacejackConstant.MODE_GAME;
                }
                lastIntroTickTime = currentTime;
            }
        }

        /// <summary>
        /// Same tick pattern as the intro. Once playerWalkTicks reaches PLAYER_WALK_TICKS, the next
        /// firing starts the shuffle phase.
        /// </summary>
        private void ProcessPlayerWalkTimer(long currentTime)
        {
            if (currentTime >= lastPlayerWalkTickTime + SpacejackConstant.PLAYER_WALK_TICK_MILLIS)
            {
                if (SpacejackGameState.playerWalkTicks < SpacejackConstant.PLAYER_WALK_TICKS)
                {
                    SpacejackGameState.playerWalkTicks++;
                }
                else
                {
                    SpacejackGameState.phase = SpacejackConstant.PHASE_SHUFFLE;
                }
                lastPlayerWalkTickTime = currentTime;
            }
        }

        /// <summary>
        /// When the shuffle ticks run out, the game moves to start, allCards becomes a fresh
        /// DECK_SIZE array of nulls so cards from the previous round are dropped, and shuffleTicks
        /// is zeroed for the next shuffle.
        /// </summary>
        private void ProcessShuffleTimer(long currentTime)
        {
            if (currentTime >= lastShuffleTickTime + SpacejackConstant.SHUFFLE_TICK_MILLIS)
            {
                if (SpacejackGameState.shuffleTicks < SpacejackConstant.SHUFFLE_TICKS)
                {
                    SpacejackGameState.shuffleTicks++;
                }
                else
                {
                    SpacejackGameState.phase = SpacejackConstant.PHASE_START;
                    SpacejackGameState.allCards = new Card[SpacejackConstant.DECK_SIZE];
                    SpacejackGameState.shuffleTicks = 0;
                }
                lastShuffleTickTime = currentTime;
            }
        }

        private void ProcessStartControls()
        {
            // Start (15) is offered only with more than 25 chits.
            Sdars.availableActions[15] = GameState.chits > 25;
            if (Sdars.GetAction(Sdars.SPACEJACK_START_MENU) == 15)
            {
                beeper.BeepAcknowledge();
                SpacejackGameState.phase = SpacejackConstant.PHASE_DEAL;
                // The first seat to act is the round number, which CycleRound changes after each
                // reap, so the opening seat rotates.
                SpacejackGameState.turn = SpacejackGameState.round;
                SpacejackGameState.pot = 40;
                // The opening stake is two increments. It becomes lastBet, the level later bets
                // must exceed, and is charged to the human at once.
                SpacejackGameState.lastBet = SpacejackConstant.BET_INCREMENT * 2;
                GameState.chits -= SpacejackConstant.BET_INCREMENT * 2;
            }
            // Start a message if they can't afford bet and do press p
            if (input.pKey && !Sdars.availableActions[15])
            {
                ProgramUtil.Message(ProgramState.language.GetText("notEnoughForBet"));
            }
        }

        /// <summary>
        /// Deals one card per DEAL_TICK_MILLIS, calling EndGo after each card so dealing rotates
        /// around the table. After START_CARDS * PLAYERS cards, the next firing moves to the draw
        /// phase.
        /// </summary>
        private void ProcessDealTimer(long currentTime)
        {
            if (currentTime >= lastDealTickTime + SpacejackConstant.DEAL_TICK_MILLIS)
            {
                if (SpacejackGameState.dealCount < SpacejackConstant.START_CARDS * SpacejackConstant.PLAYERS)
                {
                    // dealCount values 0 to PLAYERS - 1 are each seat's first card. The flag is
                    // false for those unless the seat being dealt is the human, and it is true for
                    // every later card.
                    SpacejackUtil.Deal((SpacejackGameState.dealCount >= SpacejackConstant.PLAYERS || SpacejackGameState.turn == SpacejackConstant.PLAYER));
                    SpacejackUtil.EndGo();
                    SpacejackGameState.dealCount++;
                }
                else
                {
                    SpacejackGameState.phase = SpacejackConstant.PHASE_DRAW;
                }
                lastDealTickTime = currentTime;
            }
        }

        /// <summary>
        /// Horizontal and vertical motion have separate timers. Each firing moves every dealt card
        /// one unit toward its destination on that axis, so a card 10 columns away needs 10
        /// horizontal intervals. The null check is needed because allCards is a fixed DECK_SIZE
        /// array that fills only as cards are dealt.
        /// </summary>
        private void ProcessCardMoveTimer(long currentTime)
        {
            if (currentTime >= lastVerticalMoveTickTime + SpacejackConstant.CARD_VERTICAL_MOVE_MILLIS)
            {
                foreach (Card card in SpacejackGameState.allCards)
                {
                    if (card != null)
                    {
                        if (card.destinationY < card.y)
                        {
                            card.y--;
                        }
                        if (card.destinationY > card.y)
                        {
                            card.y++;
                        }
                    }
                }
                lastVerticalMoveTickTime = currentTime;
            }
            if (currentTime >= lastHorizontalMoveTickTime + SpacejackConstant.CARD_HORIZ_MOVE_MILLIS)
            {
                foreach (Card card in SpacejackGameState.allCards)
                {
                    if (card != null)
                    {
                        if (card.destinationX < card.x)
                        {
                            card.x--;
                        }
                        if (card.destinationX > card.x)
                        {
                            card.x++;
                        }
                    }
                }
                lastHorizontalMoveTickTime = currentTime;
            }
        }

        /// <summary>
        /// Steps the bet marker one unit per firing toward its destination. The x target is
        /// measured from midScreenX, so a change in screen width moves the target.
        /// </summary>
        private void ProcessBetMoveTimer(long currentTime)
        {
            if (currentTime >= lastVerticalBetMoveTickTime + SpacejackConstant.BET_VERTICAL_MOVE_MILLIS)
            {
                if (SpacejackGameState.betY < SpacejackConstant.BET_DEST_Y)
                {
                    SpacejackGameState.betY++;
                }
                if (SpacejackGameState.betY > SpacejackConstant.BET_DEST_Y)
                {
                    SpacejackGameState.betY--;
                }
                lastVerticalBetMoveTickTime = currentTime;
            }
            if (currentTime >= lastHorizontalBetMoveTickTime + SpacejackConstant.BET_HORIZ_MOVE_MILLIS)
            {
                if (SpacejackGameState.betX < ProgramState.midScreenX + SpacejackConstant.BET_DEST_X)
                {
                    SpacejackGameState.betX++;
                }
                if (SpacejackGameState.betX > ProgramState.midScreenX + SpacejackConstant.BET_DEST_X)
                {
                    SpacejackGameState.betX--;
                }
                lastHorizontalBetMoveTickTime = currentTime;
            }
        }

        /// <summary>
        /// Handles the human's draw turn. When all seats but one have folded, the seat whose turn
        /// it is takes the pot and the game goes to reap; the same block appears in the other draw
        /// and bet methods, so all four must change together.
        /// </summary>
        private void ProcessDrawControls()
        {
            if (SpacejackGameState.foldCount >= SpacejackConstant.PLAYERS - 1)
            {
                SpacejackGameState.winner = SpacejackGameState.turn;
                SpacejackGameState.winPot = SpacejackGameState.pot;
                SpacejackGameState.phase = SpacejackConstant.PHASE_REAP;
                SpacejackGameState.lastFoldCount = SpacejackGameState.foldCount;
                SpacejackGameState.roundBegun = false;
            }
            else
            {
                switch (Sdars.GetAction(Sdars.SPACEJACK_DRAW_MENU))
                {
                    case 124: // Hit
                        beeper.BeepAcknowledge();
                        SpacejackUtil.Deal(true);
                        // After a hit, ShufflePlayer runs once for each card in the hand with a
                        // card value of 1.
                        foreach (Card card in SpacejackGameState.hands[SpacejackGameState.turn])
                        {
                            if (card != null && SpacejackUtil.GetCardValue(card.face) == 1)
                            {
                                SpacejackUtil.ShufflePlayer();
                            }
                        }
                        // A bust is judged on the lowest of the ace-adjusted totals, so a hand
                        // busts only when even counting aces low it is over 21. Fold(true) marks a
                        // bust; the chosen Fold below passes false.
                        if (SpacejackUtil.GetLowestTotal(SpacejackUtil.GetTotalsWithAces(SpacejackGameState.hands[SpacejackConstant.PLAYER])) > 21)
                        {
                            SpacejackUtil.Fold(true);
                        }
                        break;
                    case 125: // Stay
                        beeper.BeepAcknowledge();
                        SpacejackUtil.ShufflePlayer();
                        SpacejackUtil.EndGo();
                        SpacejackGameState.roundBegun = true;
                        break;
                    case 126: // Fold
                        beeper.BeepMessage();
                        SpacejackUtil.ShufflePlayer();
                        SpacejackUtil.Fold(false);
                        break;
                }
            }
        }

        /// <summary>
        /// Plays a computer seat's draw turn. If any total is exactly 21 it stays at once; if even
        /// the lowest total is over 21 it folds as a bust; otherwise it hits or stays depending on
        /// its per-seat risk values.
        /// </summary>
        private void ProcessOtherDraws()
        {
            if (SpacejackGameState.foldCount >= SpacejackConstant.PLAYERS - 1)
            {
                SpacejackGameState.winner = SpacejackGameState.turn;
                SpacejackGameState.winPot = SpacejackGameState.pot;
                SpacejackGameState.phase = SpacejackConstant.PHASE_REAP;
                SpacejackGameState.lastFoldCount = SpacejackGameState.foldCount;
                SpacejackGameState.roundBegun = false;
            }
            else
            {
                int[] totals = SpacejackUtil.GetTotalsWithAces(SpacejackGameState.hands[SpacejackGameState.turn]);
                foreach (int total in totals)
                {
                    if (total == 21)
                    {
                        beeper.BeepAcknowledge();
                        SpacejackUtil.EndGo();
                        SpacejackGameState.roundBegun = true;
                        return;
                    }
                }
                int lowestTotal = SpacejackUtil.GetLowestTotal(totals);
                int highestTotal = SpacejackUtil.GetHighestTotal(totals);

                // 21 has already returned above, so this splits the remaining hands into under 21,
                // which may draw, and over 21, which is a bust.
                if (lowestTotal < 21)
                {
                    // Hits while the hand is under FOLD_SIZE cards and the totals are low enough
                    // for this seat. For example, if HIGH_RISKS[turn] were 5, a highest total of
                    // 15 is under 16 and hits; a hand at 17 both ways with LOW_RISKS[turn] of 3
                    // fails every test and stays.
                    if (SpacejackUtil.GetHandSize(SpacejackGameState.turn) < SpacejackConstant.FOLD_SIZE && (highestTotal < 11 || highestTotal < 11 + SpacejackConstant.HIGH_RISKS[SpacejackGameState.turn] || lowestTotal < 11 + SpacejackConstant.LOW_RISKS[SpacejackGameState.turn]))
                    {
                        beeper.BeepAcknowledge();
                        SpacejackUtil.Deal(true);
                        foreach (Card card in SpacejackGameState.hands[SpacejackGameState.turn])
                        {
                            if (card != null && SpacejackUtil.GetCardValue(card.face) == 1)
                            {
                                SpacejackUtil.ShufflePlayer();
                            }
                        }
                        // The hit does not end the turn, so once the halt runs out the same seat
                        // is evaluated again and may keep drawing.
                        SpacejackUtil.Halt();
                    }
                    else
                    {
                        beeper.BeepAcknowledge();
                        SpacejackUtil.ShufflePlayer();
                        SpacejackUtil.EndGo();
                        SpacejackGameState.roundBegun = true;
                    }
                }
                else
                {
                    beeper.BeepMessage();
                    SpacejackUtil.ShufflePlayer();
                    SpacejackUtil.Fold(true);
                }
            }
        }

        /// <summary>
        /// Handles the human's bet turn. A folded human is passed over with no input; otherwise the
        /// fold-win check runs and then the bet menu.
        /// </summary>
        private void ProcessBetControls()
        {
            if (SpacejackGameState.folds[SpacejackConstant.PLAYER])
            {
                SpacejackUtil.ShufflePlayer();
                SpacejackUtil.EndGo();
            }
            else if (SpacejackGameState.foldCount >= SpacejackConstant.PLAYERS - 1)
            {
                SpacejackGameState.winner = SpacejackGameState.turn;
                SpacejackGameState.winPot = SpacejackGameState.pot;
                SpacejackGameState.phase = SpacejackConstant.PHASE_REAP;
                SpacejackGameState.lastFoldCount = SpacejackGameState.foldCount;
                SpacejackGameState.roundBegun = false;
            }
            else
            {
                switch (Sdars.GetAction(Sdars.SPACEJACK_BET_MENU))
                {
                    case 98: // Raise
                        beeper.BeepMessage();
                        // Chits are charged as the bet rises, so the pending bet is already held
                        // back from the human's chits and Lower refunds it.
                        SpacejackGameState.bet += SpacejackConstant.BET_INCREMENT;
                        GameState.chits -= SpacejackConstant.BET_INCREMENT;
                        SpacejackUtil.ShufflePlayer();
                        break;
                    case 99: // Lower
                        beeper.BeepMessage();
                        SpacejackGameState.bet -= SpacejackConstant.BET_INCREMENT;
                        GameState.chits += SpacejackConstant.BET_INCREMENT;
                        // Keeps the bet at least lastBet + BET_INCREMENT. For example, with
                        // lastBet 20 and an increment of 10, lowering 30 to 20 gives toTransfer =
                        // 20 + 10 - 20 = 10, so the bet returns to 30 and the chits end up
                        // unchanged.
                        if (SpacejackGameState.bet < SpacejackGameState.lastBet + SpacejackConstant.BET_INCREMENT)
                        {
                            int toTransfer = SpacejackGameState.lastBet + SpacejackConstant.BET_INCREMENT - SpacejackGameState.bet;
                            SpacejackGameState.bet += toTransfer;
                            GameState.chits -= toTransfer;
                        }
                        SpacejackUtil.ShufflePlayer();
                        break;
                    case 126: // Fold
                        beeper.BeepMessage();
                        SpacejackUtil.ShufflePlayer();
                        SpacejackUtil.Fold(false);
                        SpacejackGameState.roundBegun = true;
                        break;
                    case 128: // Bet
                        beeper.BeepAcknowledge();
                        SpacejackUtil.ShufflePlayer();
                        SpacejackUtil.Bet();
                        SpacejackGameState.roundBegun = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Plays a computer seat's bet turn from how close its hand is to 21. A folded seat is
        /// skipped, and the fold-win check runs before any betting.
        /// </summary>
        private void ProcessOtherBets()
        {
            if (SpacejackGameState.folds[SpacejackGameState.turn])
            {
                SpacejackUtil.ShufflePlayer();
                SpacejackUtil.EndGo();
            }
            else if (SpacejackGameState.foldCount >= SpacejackConstant.PLAYERS - 1)
            {
                SpacejackGameState.winner = SpacejackGameState.turn;
                SpacejackGameState.winPot = SpacejackGameState.pot;
                SpacejackGameState.phase = SpacejackConstant.PHASE_REAP;
                SpacejackGameState.lastFoldCount = SpacejackGameState.foldCount;
                SpacejackGameState.roundBegun = false;
            }
            else
            {
                int[] totals = SpacejackUtil.GetTotalsWithAces(SpacejackGameState.hands[SpacejackGameState.turn]);
                bool has21 = false;
                foreach (int total in totals)
                {
                    if (total == 21)
                    {
                        has21 = true;
                        break;
                    }
                }
                // totalBets starts at FOLD_SIZE, loses 1 without a 21, and loses the gap to 21.
                // For example, if FOLD_SIZE were 5, a closest total of 19 with no 21 gives 5 - 1 -
                // 2 = 2.
                int diff = 21 - SpacejackUtil.GetClosestTotal(totals);
                int totalBets = SpacejackConstant.FOLD_SIZE;
                if (!has21)
                {
                    totalBets--;
                }
                totalBets -= diff;
                // totalBets can only exceed FOLD_SIZE - 1 when no point is lost, as with a 21 and
                // a closest total of 21. Then, if the last bet is over four times this seat's
                // stored bet, the seat raises by just one increment.
                if (SpacejackGameState.lastBet > SpacejackGameState.bets[SpacejackGameState.turn] * 4 && totalBets > SpacejackConstant.FOLD_SIZE - 1)
                {
                    beeper.BeepAcknowledge();
                    SpacejackGameState.bet = SpacejackGameState.lastBet + SpacejackConstant.BET_INCREMENT;
                    SpacejackUtil.ShufflePlayer();
                    SpacejackUtil.Bet();
                    SpacejackGameState.roundBegun = true;
                }
                else if (totalBets <= 0 || totalBets * SpacejackConstant.BET_INCREMENT * 7 < SpacejackGameState.lastBet + SpacejackConstant.BET_INCREMENT)
                {
                    beeper.BeepMessage();
                    SpacejackUtil.ShufflePlayer();
                    SpacejackUtil.Fold(false);
                    SpacejackGameState.roundBegun = true;
                }
                else
                {
                    beeper.BeepAcknowledge();
                    // Bets totalBets increments above the last bet, so stronger hands bet higher.
                    SpacejackGameState.bet = SpacejackGameState.lastBet + totalBets * SpacejackConstant.BET_INCREMENT;
                    SpacejackUtil.ShufflePlayer();
                    SpacejackUtil.Bet();
                    SpacejackGameState.roundBegun = true;
                }
            }
        }

        /// <summary>
        /// Pays the pot to the human one BET_INCREMENT at a time until the pot is no longer
        /// positive.
        /// </summary>
        private void ProcessReap()
        {
            while (SpacejackGameState.pot > 0)
            {
                SpacejackGameState.pot -= SpacejackConstant.BET_INCREMENT;
                GameState.chits += SpacejackConstant.BET_INCREMENT;
            }
        }

        /// <summary>
        /// Empties the pot in the same steps without crediting the human's chits.
        /// </summary>
        private void ProcessOtherReap()
        {
            while (SpacejackGameState.pot > 0)
            {
                SpacejackGameState.pot -= SpacejackConstant.BET_INCREMENT;
            }
        }

        /// <summary>
        /// Any key ends the reap: the game is reset, goes back to the shuffle phase, and the next
        /// round is set up by CycleRound.
        /// </summary>
        private void ProcessReapControls()
        {
            if (input.GetAnyKey())
            {
                beeper.BeepAcknowledge();
                SpacejackUtil.Reset();
                SpacejackGameState.phase = SpacejackConstant.PHASE_SHUFFLE;
                foreach (Card card in SpacejackGameState.allCards)
                {
                    if (card != null)
                    {
                        card.destinationX = ProgramState.midScreenX;
                        // Gathers all cards toward the screen centre at row 24 for the shuffle
                        // animation. They are dropped when ProcessShuffleTimer replaces allCards.
                        card.destinationY = 24;
                        card.sideways = false;
                    }
                }
                SpacejackUtil.CycleRound();
            }
        }

        /// <summary>
        /// Grows windowScale by 0.1 each time more than 20 ms have passed, until it reaches 1. From
        /// 0 that takes about ten steps, roughly a fifth of a second. Unlike the other timers, this
        /// check is strictly greater than the interval.
        /// </summary>
        private void ProcessWindowScaling(long currentTime)
        {
            if (currentTime > lastWindowTime + 20)
            {
                if (GameState.windowScale < 1)
                {
                    GameState.windowScale += 0.1f;
                }
                lastWindowTime = currentTime;
            }
        }
    }
}
