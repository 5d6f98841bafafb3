/*
 * Drives a four-seat card game scored toward 21 by changing the static fields of
 * SpacejackGameState. Initialise chooses opponent species and a new card table, then calls Reset,
 * which clears one hand's state. Deal draws an unused card into the current seat's hand and sets
 * its on-screen target. Bet and Fold record the current seat's action and both call EndGo. EndGo
 * advances the turn, then lets CheckConditions move phase 4 into betting phase 5 and phase 5 into
 * result phase 6. Only seat 0 is charged GameState.chits directly here.
 */
namespace Game.Spacejack;

using global::System;

class SpacejackUtil
{
    // Initiators and end

    private static readonly Random random;

    static SpacejackUtil()
    {
        random = new Random();
    }

    /// <summary>
    /// allCards is reallocated here but not in Reset. Reset only rewinds lastCard to 0.
    /// </summary>
    public static void Initialise()
    {
        SpacejackGameState.mode = 1;
        SpacejackGameState.phase = 0;

        SpacejackGameState.introTicks = 0;

        SpacejackGameState.playerWalkTicks = 0;

        // 1 + Next(6) gives 1..6. A draw of 1 is replaced below by GameState.species.
        SpacejackGameState.player1Species = (byte) (1 + random.Next(6));
        SpacejackGameState.player2Species = (byte) (1 + random.Next(6));
        SpacejackGameState.player3Species = (byte) (1 + random.Next(6));

        SpacejackGameState.allCards = new Card[52];

        if (SpacejackGameState.player1Species == 1)
        {
            SpacejackGameState.player1Species = GameState.species;
        }

        if (SpacejackGameState.player2Species == 1)
        {
            SpacejackGameState.player2Species = GameState.species;
        }

        if (SpacejackGameState.player3Species == 1)
        {
            SpacejackGameState.player3Species = GameState.species;
        }

        Reset();
    }

    /// <summary>
    /// Clears per-hand state: no cards marked in play, no folds or overs, four empty five-slot
    /// hands, zero pot and zeroed bets.
    /// </summary>
    public static void Reset()
    {
        SpacejackGameState.shuffleTicks = 0;

        SpacejackGameState.haltTicks = 0;

        SpacejackGameState.cardsInPlay = new bool[52];

        SpacejackGameState.folds = new bool[] { false, false, false, false };
        SpacejackGameState.overs = new bool[] { false, false, false, false };

        SpacejackGameState.lastCard = 0;
        SpacejackGameState.lastCards = new byte[] { 0, 0, 0, 0 };

        SpacejackGameState.hands = new Card[][] { new Card[5], new Card[5], new Card[5], new Card[5] };

        SpacejackGameState.dealCount = 0;

        SpacejackGameState.pot = 0;
        SpacejackGameState.winPot = 0;

        SpacejackGameState.bet = 15;

        // Turns start at the seat given by round. The phase checks end a lap when the turn comes
        // back to that seat.
        SpacejackGameState.turn = SpacejackGameState.round;
        SpacejackGameState.roundBegun = false;

        SpacejackGameState.foldCount = 0;
        SpacejackGameState.lastFoldCount = 0;

        SpacejackGameState.bets = new int[] { 0, 0, 0, 0 };

        // 5 lies outside seats 0..3 and marks that no winner is chosen yet.
        SpacejackGameState.winner = 5;

        SpacejackGameState.last0Bet = 0;
        SpacejackGameState.last1Bet = 0;
        SpacejackGameState.last2Bet = 0;
        SpacejackGameState.last3Bet = 0;
    }

    /// <summary>
    /// Leaving after a hand has begun still advances round, so the next Reset starts turns from the
    /// following seat.
    /// </summary>
    public static void End()
    {
        SpacejackGameState.mode = 0;

        if (SpacejackGameState.roundBegun)
        {
            CycleRound();
        }
    }

    // The logic of the game

    public static void Deal(bool shown)
    {
        // A card is placed only when the allCards slot at lastCard is still empty. Each seat has a
        // fixed screen target, and seats 1 and 3 are flagged with aces on the right.
        var playerNumber = SpacejackGameState.turn;

        // Before the new card is added, the seat's existing cards shift 11 columns for seats 0 and
        // 2 or 6 rows for seats 1 and 3.
        MoveHandOver(playerNumber);

        if (SpacejackGameState.allCards[SpacejackGameState.lastCard] == null)
        {
            int destinationX;
            int destinationY;

            bool destinationAceRight = false;

            switch (playerNumber)
            {
                case 0:
                    destinationX = ProgramState.midScreenX - 20;
                    destinationY = 36;

                    break;
                case 1:
                    destinationX = 21;
                    destinationY = 13;

                    destinationAceRight = true;

                    break;
                case 2:
                    destinationX = ProgramState.midScreenX + 20;
                    destinationY = 13;

                    break;
                default:
                    destinationX = ProgramState.screenWidth - 21;
                    destinationY = 35;

                    destinationAceRight = true;

                    break;
            }

            // The new card starts at (midScreenX, 24) and travels to the seat target. shown
            // decides whether it is face up.
            var card = new Card(GetRandomCard(), shown, ProgramState.midScreenX, 24, destinationX, destinationY, destinationAceRight);

            SpacejackGameState.allCards[SpacejackGameState.lastCard] = card;

            // lastCards holds the next free slot per seat. Hands have five slots, so callers must
            // deal at most five cards to a seat per hand.
            SpacejackGameState.hands[playerNumber][SpacejackGameState.lastCards[playerNumber]] = card;

            SpacejackGameState.lastCards[playerNumber]++;
            SpacejackGameState.lastCard++;
        }
    }

    private static void MoveHandOver(int playerNumber)
    {
        switch (playerNumber)
        {
            case 0:
                foreach (var card in SpacejackGameState.hands[0])
                {
                    if (card != null)
                    {
                        card.destinationX += 11;
                    }
                }

                break;
            case 1:
                foreach (var card in SpacejackGameState.hands[1])
                {
                    if (card != null)
                    {
                        card.destinationY += 6;
                    }
                }

                break;
            case 2:
                foreach (var card in SpacejackGameState.hands[2])
                {
                    if (card != null)
                    {
                        card.destinationX -= 11;
                    }
                }

                break;
            default:
                foreach (var card in SpacejackGameState.hands[3])
                {
                    if (card != null)
                    {
                        card.destinationY -= 6;
                    }
                }

                break;
        }
    }

    /// <summary>
    /// Redraws from 0..51 until it finds an index not yet in play, then marks it. The loop needs at
    /// least one unused card to exit. face/13 picks the suit (0 hearts, 1 diamonds, 2 clubs, 3
    /// spades) and face%13 the rank.
    /// </summary>
    private static byte GetRandomCard()
    {
        var card = (byte) random.Next(52);

        while (SpacejackGameState.cardsInPlay[card])
        {
            card = (byte) random.Next(52);
        }

        SpacejackGameState.cardsInPlay[card] = true;

        return card;
    }

    /// <summary>
    /// Order matters: the turn advances before CheckConditions, so the checks see the next seat. A
    /// halt delay is set only when that next seat is not 0 and has not folded.
    /// </summary>
    public static void EndGo()
    {
        CycleTurn();

        CheckConditions();

        if (SpacejackGameState.turn != 0 && !SpacejackGameState.folds[SpacejackGameState.turn])
        {
            Halt();
        }
    }

    private static void CheckConditions()
    {
        switch (SpacejackGameState.phase)
        {
            case 4:
                // Phase 4 ends when the turn returns to the round's start seat after roundBegun
                // was set. Betting phase 5 then opens with bet 15, lastBet 10 and every seat's
                // displayed bet at 10.
                if (SpacejackGameState.roundBegun && SpacejackGameState.turn == SpacejackGameState.round)
                {
                    SpacejackGameState.phase = 5;

                    SpacejackGameState.betX = ProgramState.midScreenX + 15;
                    SpacejackGameState.betY = 19;

                    SpacejackGameState.bet = 15;
                    SpacejackGameState.lastBet = 10;

                    SpacejackGameState.bets = new int[] { 10, 10, 10, 10 };

                    // Seat 0 pays the opening 15 chits at once if the turn is its own and it has
                    // not folded.
                    if (SpacejackGameState.turn == 0 && !SpacejackGameState.folds[0])
                    {
                        GameState.chits -= SpacejackGameState.bet;
                    }

                    SpacejackGameState.lastFoldCount = SpacejackGameState.foldCount;
                    SpacejackGameState.roundBegun = false;
                }

                break;

            case 5:
                // With three folds, the first unfolded seat wins the pot outright and the method
                // returns.
                if (SpacejackGameState.foldCount >= 3)
                {
                    for (byte i = 0; i < 4; i++)
                    {
                        if (!SpacejackGameState.folds[i])
                        {
                            SpacejackGameState.winner = i;
                            SpacejackGameState.winPot = SpacejackGameState.pot;
                            SpacejackGameState.phase = 6;

                            SpacejackGameState.lastFoldCount = SpacejackGameState.foldCount;
                            SpacejackGameState.roundBegun = false;

                            return;
                        }
                    }
                }

                // A completed betting lap scores every hand.
                if (SpacejackGameState.roundBegun && SpacejackGameState.turn == SpacejackGameState.round)
                {
                    SpacejackGameState.winner = 0;

                    // Each seat's total is whichever ace high/low combination lies closest to 21,
                    // chosen by GetClosestTotal.
                    var totals = new int[] { GetClosestTotal(GetTotalsWithAces(SpacejackGameState.hands[0])), GetClosestTotal(GetTotalsWithAces(SpacejackGameState.hands[1])), GetClosestTotal(GetTotalsWithAces(SpacejackGameState.hands[2])), GetClosestTotal(GetTotalsWithAces(SpacejackGameState.hands[3])) };
                    var scores = new int[4];

                    for (var i = 0; i < 4; i++)
                    {
                        // Busts above 21 and folded seats score 0.
                        if (totals[i] > 21 || SpacejackGameState.folds[i])
                        {
                            scores[i] = 0;
                        }
                        else
                        {
                            scores[i] = totals[i];
                        }
                    }

                    // winningScore starts at seat 0's score, and the loop then counts seat 0 as
                    // tied with itself, so winners lists every seat at the top score. For example,
                    // scores 20, 18, 20, 0 give winners {0, 2} and winningPlayers 2.
                    var winningScore = scores[0];

                    var winners = new byte[4];
                    var winningPlayers = 0;

                    for (byte i = 0; i < scores.Length; i++)
                    {
                        if (scores[i] > winningScore)
                        {
                            winningScore = scores[i];
                            winners[0] = i;
                            winningPlayers = 1;
                        }
                        else if (scores[i] == winningScore)
                        {
                            winners[winningPlayers] = i;
                            winningPlayers++;
                        }
                    }

                    // Ties are broken first by ace count, then by which suits' aces are held, then
                    // by a suit-weighted kicker.
                    if (winningPlayers > 1)
                    {
                        var numberOfAces = new byte[4];
                        var numberOfAcesHigh = new byte[4];
                        var kickerValue = new int[4];

                        bool foundAce = false;

                        for (var i = 0; i < winningPlayers; i++)
                        {
                            foreach (var card in SpacejackGameState.hands[winners[i]])
                            {
                                // A card value of 1 means the rank is ace. numberOfAcesHigh packs
                                // the suits as bits: hearts 1, diamonds 2, clubs 4, spades 8.
                                if (card != null && GetCardValue(card.face) == 1)
                                {
                                    switch (card.face)
                                    {
                                        case 13: // Ace of diamonds
                                            numberOfAcesHigh[winners[i]] += 2;
                                            foundAce = true;

                                            break;

                                        case 26: // Ace of clubs
                                            numberOfAcesHigh[winners[i]] += 4;
                                            foundAce = true;

                                            break;

                                        case 39: // Ace of spades
                                            numberOfAcesHigh[winners[i]] += 8;
                                            foundAce = true;

                                            break;

                                        case 0: // Ace of hearts
                                        default:
                                            numberOfAcesHigh[winners[i]]++;
                                            foundAce = true;

                                            break;
                                    }

                                    numberOfAces[winners[i]]++;
                                }

                                // kickerValue counts each tied seat's cards by suit in decimal
                                // digits: hearts add 1, diamonds 10, clubs 100, spades 1000. For
                                // example, two spades and a heart give 2001.
                                if (card != null)
                                {
                                    if (card.face <= 12)
                                    {
                                        kickerValue[winners[i]] += 1;
                                    }
                                    else if (card.face <= 25)
                                    {
                                        kickerValue[winners[i]] += 10;
                                    }
                                    else if (card.face <= 38)
                                    {
                                        kickerValue[winners[i]] += 100;
                                    }
                                    else
                                    {
                                        kickerValue[winners[i]] += 1000;
                                    }
                                }
                            }
                        }

                        // 5 means no unique leader. All four seats are scanned, and untied seats
                        // hold 0 aces. A seat above the current maximum takes the lead, and an
                        // equal count clears it. Aces 1,0,2,0 end on seat 2, while 1,1,0,0 end on
                        // 5.
                        byte bestWinner = 5;
                        byte mostAces = 0;

                        for (byte i = 0; i < 4; i++)
                        {
                            if (numberOfAces[i] > mostAces)
                            {
                                bestWinner = i;
                                mostAces = numberOfAces[i];
                            }
                            else if (numberOfAces[i] == mostAces)
                            {
                                bestWinner = 5;
                            }
                        }

                        // With no unique ace count but some ace present, the highest ace-bit sum
                        // wins. The spade ace alone beats any mix of the other three, since 8 >
                        // 1+2+4.
                        if (bestWinner == 5)
                        {
                            if (foundAce)
                            {

                                byte aceMostHighs = 0;

                                for (byte i = 0; i < 4; i++)
                                {
                                    if (numberOfAcesHigh[i] > aceMostHighs)
                                    {
                                        bestWinner = i;

                                        aceMostHighs = numberOfAcesHigh[i];
                                    }
                                }
                            }
                            else
                            {
                                // With no aces at all, the highest kicker wins, starting from the
                                // first tied seat. Equal kickers leave the first tied seat as
                                // winner.
                                bestWinner = winners[0];

                                int highestKicker = kickerValue[bestWinner];

                                for (byte i = 0; i < 4; i++)
                                {
                                    if (kickerValue[i] > highestKicker)
                                    {
                                        bestWinner = i;

                                        highestKicker = kickerValue[i];
                                    }
                                }
                            }
                        }

                        SpacejackGameState.winner = bestWinner;
                    }
                    else
                    {
                        SpacejackGameState.winner = winners[0];
                    }

                    // winPot copies the pot for result phase 6, and the hands still in play are
                    // turned face up.
                    SpacejackGameState.winPot = SpacejackGameState.pot;
                    SpacejackGameState.phase = 6;

                    SpacejackGameState.lastFoldCount = SpacejackGameState.foldCount;
                    SpacejackGameState.roundBegun = false;

                    RevealUnfoldedHands();                    
                }
                else if (SpacejackGameState.turn == 0 && !SpacejackGameState.folds[0])
                {
                    // Otherwise, on seat 0's betting turn it is charged 5 more than the last bet.
                    // A last bet of 15 gives a charge of 20.
                    SpacejackGameState.bet = SpacejackGameState.lastBet + 5;
                    GameState.chits -= SpacejackGameState.bet;
                }

                break;
        }
    }

    public static void Halt()
    {
        // Next(15) yields 0..14, so haltTicks becomes 100..114.
        SpacejackGameState.haltTicks = (short) (100 + random.Next(15));
    }

    /// <summary>
    /// Marks the current seat folded and stores the over flag. Each of its cards is then offset per
    /// slot toward the table centre, and EndGo ends the turn.
    /// </summary>
    public static void Fold(bool over)
    {
        var playerNumber = SpacejackGameState.turn;

        SpacejackGameState.folds[playerNumber] = true;
        SpacejackGameState.foldCount++;

        SpacejackGameState.overs[SpacejackGameState.turn] = over;

        switch (playerNumber)
        {
            case 0:
                var cardNumber = 0;

                foreach (var card in SpacejackGameState.hands[playerNumber])
                {
                    if (card != null)
                    {
                        switch (cardNumber)
                        {
                            case 0:
                                // Seat 0's cards fan in: the outer cards move 5 columns sideways
                                // and 3 rows up, the middle card only up.
                                card.destinationX -= 5;
                                card.destinationY -= 3;

                                break;

                            case 1:
                                card.destinationX -= 3;
                                card.destinationY -= 3;

                                break;

                            case 2:
                                card.destinationY -= 3;

                                break;

                            case 3:
                                card.destinationX += 3;
                                card.destinationY -= 3;

                                break;

                            case 4:
                                card.destinationX += 5;
                                card.destinationY -= 3;

                                break;
                        }
                    }

                    // cardNumber counts slots, including empty ones, so each offset stays tied to
                    // a slot position.
                    cardNumber++;
                }

                break;

            case 1:
                cardNumber = 0;

                foreach (var card in SpacejackGameState.hands[playerNumber])
                {
                    if (card != null)
                    {
                        switch (cardNumber)
                        {
                            case 0:
                                card.destinationX += 6;
                                card.destinationY -= 5;

                                break;

                            case 1:
                                card.destinationX += 6;
                                card.destinationY -= 3;

                                break;

                            case 2:
                                card.destinationX += 6;

                                break;

                            case 3:
                                card.destinationX += 6;
                                card.destinationY += 3;

                                break;

                            case 4:
                                card.destinationX += 6;
                                card.destinationY += 5;

                                break;
                        }
                    }

                    cardNumber++;
                }

                break;

            case 2:
                cardNumber = 0;

                foreach (var card in SpacejackGameState.hands[playerNumber])
                {
                    if (card != null)
                    {
                        switch (cardNumber)
                        {
                            case 0:
                                card.destinationX += 5;
                                card.destinationY += 3;

                                break;

                            case 1:
                                card.destinationX += 3;
                                card.destinationY += 3;

                                break;

                            case 2:
                                card.destinationY += 3;

                                break;

                            case 3:
                                card.destinationX -= 3;
                                card.destinationY += 3;

                                break;

                            case 4:
                                card.destinationX -= 5;
                                card.destinationY += 3;

                                break;
                        }
                    }

                    cardNumber++;
                }

                break;

            default:
                cardNumber = 0;

                foreach (var card in SpacejackGameState.hands[playerNumber])
                {
                    if (card != null)
                    {
                        switch (cardNumber)
                        {
                            case 0:
                                card.destinationX -= 6;
                                card.destinationY += 5;

                                break;

                            case 1:
                                card.destinationX -= 6;
                                card.destinationY += 3;

                                break;

                            case 2:
                                card.destinationX -= 6;

                                break;

                            case 3:
                                card.destinationX -= 6;
                                card.destinationY -= 3;

                                break;

                            case 4:
                                card.destinationX -= 6;
                                card.destinationY -= 5;

                                break;
                        }
                    }

                    cardNumber++;
                }

                break;
        }

        EndGo();
    }

    public static int GetHandSize(int playerNumber)
    {
        // Counts filled slots, so the result is 0..5.
        var size = 0;

        foreach (var card in SpacejackGameState.hands[playerNumber])
        {
            if (card != null)
            {
                size++;
            }
        }

        return size;
    }

    // Calculate hand values

    public static int GetLowestTotal(int[] totals)
    {
        // An empty array returns int.MaxValue.
        var result = int.MaxValue;

        foreach (var total in totals)
        {
            if (total < result)
            {
                result = total;
            }
        }

        return result;
    }

    public static int GetHighestTotal(int[] totals)
    {
        // An empty array or all-non-positive totals returns 0.
        int result = 0;

        foreach (var total in totals)
        {
            if (total > result)
            {
                result = total;
            }
        }

        return result;
    }

    public static int GetClosestTotal(int[] totals)
    {
        int result = 0;
        int difference = int.MaxValue;

        foreach (var total in totals)
        {
            // The distance is 21-total when at or under 21, but a bust counts its whole total. A
            // non-bust total therefore always beats a bust: totals 12 and 22 give distances 9 and
            // 22, so 12 is picked. Ties keep the earlier total, and an empty array returns 0.
            var thisDifference = total > 21 ? total : 21 - total;

            if (thisDifference < difference)
            {
                result = total;
                difference = thisDifference;
            }
        }

        return result;
    }

    public static int[] GetTotalsWithAces(Card[] hand)
    {
        // Tries all 16 high/low choices for the four aces: bit 8 hearts, 4 diamonds, 2 clubs, 1
        // spades. For example, i = 5 makes the diamond and spade aces count 11.
        var totals = new int[16];

        for (byte i = 0; i < 16; i++)
        {
            totals[i] = GetTotal(hand, (i & 8) != 0, (i & 4) != 0, (i & 2) != 0, (i & 1) != 0);
        }

        return totals;
    }

    private static int GetTotal(Card[] hand, bool heartsAceHigh, bool diamondsAceHigh, bool clubsAceHigh, bool spadesAceHigh)
    {
        int total = 0;

        foreach (var card in hand)
        {
            if (card != null)
            {
                // An ace flagged high adds 11 instead of 1. Flags for aces not in the hand change
                // nothing, so repeated totals are expected.
                if (heartsAceHigh && card.face == 0 || diamondsAceHigh && card.face == 13 || clubsAceHigh && card.face == 26 || spadesAceHigh && card.face == 39)
                {
                    total += 11;
                }
                else
                {
                    total += GetCardValue(card.face);
                }
            }
        }

        return total;
    }

    // Calculate card values

    public static byte GetCardValue(byte card)
    {
        // Rank is face mod 13 plus 1, capped at 10: face 0 gives 1, face 22 gives 10, and face 25
        // gives 13, capped to 10.
        var value = (card % 13) + 1;

        return (byte) (value > 10 ? 10 : value);
    }

    // Game actions

    public static void Bet()
    {
        // The bet just made becomes lastBet, which the phase-5 charge for seat 0 builds on. Each
        // seat also records it in its own last field and sets betX/betY to its screen spot.
        SpacejackGameState.lastBet = SpacejackGameState.bet;

        switch (SpacejackGameState.turn)
        {
            case 0:
                SpacejackGameState.betX = ProgramState.midScreenX;
                SpacejackGameState.betY = ProgramState.midScreenY + 10;

                SpacejackGameState.last0Bet = SpacejackGameState.lastBet;

                break;
            
            case 1:
                SpacejackGameState.betX = ProgramState.midScreenX - 30;
                SpacejackGameState.betY = ProgramState.midScreenY;

                SpacejackGameState.last1Bet = SpacejackGameState.lastBet;

                break;
            
            case 2:
                SpacejackGameState.betX = ProgramState.midScreenX;
                SpacejackGameState.betY = 5;

                SpacejackGameState.last2Bet = SpacejackGameState.lastBet;

                break;
            
            default:
                SpacejackGameState.betX = ProgramState.midScreenX + 30;
                SpacejackGameState.betY = ProgramState.midScreenY;
                
                SpacejackGameState.last3Bet = SpacejackGameState.lastBet;

                break;
        }

        // Adds the bet to the pot and to the seat's entry in bets before the turn passes on.
        SpacejackGameState.pot += SpacejackGameState.bet;
        SpacejackGameState.bets[SpacejackGameState.turn] = SpacejackGameState.bet;
        
        EndGo();
    }

    public static void RevealAllCards()
    {
        // Turns every dealt card face up, folded hands included.
        foreach (var card in SpacejackGameState.allCards)
        {
            if (card != null)
            {
                card.shown = true;
            }
        }
    }

    public static void RevealUnfoldedHands()
    {
        // Only seats that have not folded are turned face up.
        for (var i = 0; i < 4; i++)
        {
            if (!SpacejackGameState.folds[i])
            {
                foreach (var card in SpacejackGameState.hands[i])
                {
                    if (card != null)
                    {
                        card.shown = true;
                    }
                }
            }
        }
    }

    public static void ShufflePlayer()
    {
        // Gives only the current seat a new random value 0..3.
        switch (SpacejackGameState.turn)
        {
            case 0:
                SpacejackGameState.player0Shiftyness = (byte) random.Next(4);

                break;
            
            case 1:
                SpacejackGameState.player1Shiftyness = (byte) random.Next(4);

                break;

            case 2:
                SpacejackGameState.player2Shiftyness = (byte) random.Next(4);

                break;
            
            default:
                SpacejackGameState.player3Shiftyness = (byte) random.Next(4);

                break;
        }
    }

    public static void CycleTurn()
    {
        // Seats cycle 0,1,2,3,0. The phase checks rely on this to come back to the round's start
        // seat.
        SpacejackGameState.turn++;

        if (SpacejackGameState.turn >= 4)
        {
            SpacejackGameState.turn = 0;
        }
    }

    public static void CycleRound()
    {
        // round rotates the start seat that Reset copies into turn and that the phase checks wait
        // for.
        SpacejackGameState.round++;

        if (SpacejackGameState.round >= 4)
        {
            SpacejackGameState.round = 0;
        }
    }
}
