/*
 * Draws the card-table minigame each frame from shared static state in SpacejackGameState,
 * GameState and ProgramState, reading that state without changing it and keeping only a starfield
 * and the table centre as its own. Draw is the entry point. It first picks the card back colour,
 * then by mode either runs the scrolling title intro or builds the table scene: background, table,
 * chairs, players, chits, deck and cards, and an optional UI overlay. The order of the deck and
 * card calls depends on the phase. Seat indices 0 to 3 mean bottom (the user), left, top and right
 * throughout.
 */
using Game;
using System;
namespace Game.Spacejack
{
    class SpacejackRenderer
    {
        /// <summary>
        /// Recomputed at the top of every Draw so DrawDeck and DrawCards use the colour for the
        /// current location; calling them without Draw first would use a stale value, or zero
        /// before the first frame.
        /// </summary>
        private short cardBackColour;
        /// <summary>
        /// Copied from midScreenX once in the constructor, so later changes to midScreenX do not
        /// move the table.
        /// </summary>
        private short midTableX;
        private short midTableY;
        /// <summary>
        /// The grid is twice the screen width so the intro can scroll it sideways with wrap-around.
        /// A cell value of 0 means no star, and 1 to 3 give its brightness.
        /// </summary>
        byte[,] stars = new byte[ProgramState.screenWidth*2, ProgramState.screenHeight];
        public SpacejackRenderer()
        {
            // Unseeded, so each new renderer gets a different starfield.
            Random r = new Random();
            for(short x = 0; x < ProgramState.screenWidth * 2; x++)
            {
                for (short y = 0; y < ProgramState.screenHeight; y++)
                {
                    // Next(50) returns 0 to 49. Only 0, 1 and 2 place a star, so about 3 cells in
                    // 50 (6%) get one, split evenly across the three brightnesses. All other cells
                    // keep the array default of 0.
                    switch (r.Next(50))
                    {
                        case 0: stars[x, y] = 1; break;
                        case 1: stars[x, y] = 2; break;
                        case 2: stars[x, y] = 3; break;
                    }
                }
            }
      
            midTableX = ProgramState.midScreenX;
            // Fixed row for the table centre; the table geometry in DrawTable also uses fixed rows
            // (9 to 50) around it.
            midTableY = 25;
        }

        public void Draw()
        {
            // The colour index comes from inSystem plus inEntity modulo the palette length. For
            // example, 3 plus 4 with 5 colours gives index 2. DrawTable uses the same sum, so the
            // table and card backs change together.
            cardBackColour = SpacejackConstant.CARD_BACK_COLOURS[(GameState.inSystem + GameState.inEntity) % SpacejackConstant.CARD_BACK_COLOURS.Length];
            // Modes without a case draw nothing at all this frame.
            switch (SpacejackGameState.mode)
            {
                case SpacejackMode.NONE: break;
                case SpacejackMode.INTRO: DrawIntro(); break;
                case SpacejackMode.DEAL:
                    DrawBackground();
                    DrawTable();
                    DrawChairs();
                    DrawPlayers();
                    DrawChits();
                    // While shuffling, the deck is drawn after the cards so its animation comes
                    // last. In other phases the cards are drawn after the deck.
                    if(SpacejackGameState.phase == Phase.SHUFFLE)
                    {
                        DrawCards();
                        DrawDeck();
                    } else
                    {
                        DrawDeck();
                        DrawCards();
                    }
                    if (ProgramState.showUi) DrawUi();
                    break;
            }
        }

        /// <summary>
        /// Scrolls the stars right by introTicks, then runs the logo animation in timed stages.
        /// Ticks 0 to 69 slide the two logo halves together, 70 to 79 hold them, and 80 to 81 draw
        /// a full-screen box with the title. Ticks 82 to 119 hold the title, 120 to 144 slide it
        /// down, and from 145 only stars remain.
        /// </summary>
        void DrawIntro()
        {
            for(short x = 0; x < ProgramState.screenWidth * 2; x++)
            {
                for (short y = 0; y < ProgramState.screenHeight; y++)
                {
                    if(stars[x,y] > 0)
                    {
                        // The tick count shifts each star and the loops wrap the result back into
                        // the grid. With a screen width of 80 (grid width 160), x = 150 and
                        // introTicks = 20 give xx = 170, which wraps to 10. The y loops leave y
                        // unchanged because it is already in range.
                        int xx = x + SpacejackGameState.introTicks;
                        int yy = y;
                        while (xx < 0) xx += ProgramState.screenWidth * 2;
                        while (xx >= ProgramState.screenWidth * 2) xx -= ProgramState.screenWidth * 2;
                        while (yy < 0) yy += ProgramState.screenHeight;
                        while (yy >= ProgramState.screenHeight) yy -= ProgramState.screenHeight;
                        // Value 1 is drawn bright white, 2 grey and anything else (3) dark grey.
                        Graphics2D.DrawCharacter(stars[x,y] == 1 ? Colour.BRIGHT_WHITE : stars[x, y] == 2 ? Colour.GREY : Colour.DARK_GREY, '.', xx, yy);
                    }
                }
            }
            if (SpacejackGameState.introTicks < 70)
            {
                // The gap shrinks as ticks rise. At tick 0 each half is 70 columns away from its
                // approach path. At tick 69 the offset is 1, giving midScreenX - 20 and midScreenX
                // + 3, the same resting positions used by the next branch, so the halves stop
                // without a jump.
                ImageDrawUtil.DrawImage(Resource.spacejackSpace, ProgramState.midScreenX - 19 - (70 - SpacejackGameState.introTicks), ProgramState.midScreenY);
                ImageDrawUtil.DrawImage(Resource.spacejackJack, ProgramState.midScreenX + (70 - SpacejackGameState.introTicks) + 2, ProgramState.midScreenY + 1);
            }
            else if(SpacejackGameState.introTicks < 80)
            {
                ImageDrawUtil.DrawImage(Resource.spacejackSpace, ProgramState.midScreenX - 20, ProgramState.midScreenY);
                ImageDrawUtil.DrawImage(Resource.spacejackJack, ProgramState.midScreenX + 3, ProgramState.midScreenY + 1);
            }
            else if (SpacejackGameState.introTicks < 82)
            {
                // Lasts exactly two ticks (80 and 81).
                Graphics2D.DrawBox(15, 0, 0, ProgramState.screenWidth, ProgramState.screenHeight);
                ImageDrawUtil.DrawImage(Resource.spacejackTitle, ProgramState.midScreenX - 21, ProgramState.midScreenY - 1);
            }
            else if (SpacejackGameState.introTicks < 120)
            {
                ImageDrawUtil.DrawImage(Resource.spacejackTitle, ProgramState.midScreenX - 21, ProgramState.midScreenY - 1);
            }
            else if (SpacejackGameState.introTicks < 145)
            {
                // The title drops one row per tick: 0 rows at tick 120 and 24 rows at tick 144.
                ImageDrawUtil.DrawImage(Resource.spacejackTitle, ProgramState.midScreenX - 21, ProgramState.midScreenY - 1 + (SpacejackGameState.introTicks - 120));
            }
        }
        void DrawBackground()
        {
            // Marks every 47th cell in row-major order. Index i maps to column i % width and row i
            // / width; with a width of 80, i = 94 lands at column 14, row 1.
            for (int i = 0; i < ProgramState.screenWidth * ProgramState.screenHeight; i += 47)
            {
                Graphics2D.DrawCharacter('≈', i % ProgramState.screenWidth, i / ProgramState.screenWidth);
            }
        }
        void DrawTable()
        {
            Graphics2D.DrawBox(8, 15, 40, 16, 50); //left line
            Graphics2D.DrawBox(7, 16, 40, 18, 50); //left column
            Graphics2D.DrawBox(8, ProgramState.screenWidth - 18, 40, ProgramState.screenWidth - 17, 50); //right line
            Graphics2D.DrawBox(7, ProgramState.screenWidth - 17, 40, ProgramState.screenWidth - 15, 50); //right column
            Graphics2D.DrawRoundedBox(8, 12, 39, ProgramState.screenWidth - 12, 42); //bottom
            Graphics2D.DrawRoundedBox(7, 12, 9, ProgramState.screenWidth - 12, 41); //top

            // This one index selects both TABLE_COLOURS and spacejackImprints, so the imprint list
            // must have at least as many entries as the colour list.
            int colour = (GameState.inSystem + GameState.inEntity) % SpacejackConstant.TABLE_COLOURS.Length;
            // The felt sits two columns inside the top box and spans rows 10 to 40.
            Graphics2D.DrawRoundedBox(SpacejackConstant.TABLE_COLOURS[colour], 14, 10, ProgramState.screenWidth - 14, 40); //middle
            // One imprint goes below the centre (row 32) and one above it (row 14).
            ImageDrawUtil.DrawImage(Resource.spacejackImprints[colour], midTableX - 19, midTableY + 7);
            ImageDrawUtil.DrawImage(Resource.spacejackImprints[colour], midTableX - 19, midTableY - 11, 2);
        }
        void DrawChairs()
        {
            ImageDrawUtil.DrawImage(Resource.spacejackLeftChair, 0, ProgramState.midScreenY - 10);
            ImageDrawUtil.DrawImage(Resource.spacejackRightChair, ProgramState.screenWidth - 12, ProgramState.midScreenY - 10);
            ImageDrawUtil.DrawImage(Resource.spacejackTopChair, ProgramState.midScreenX - 5, 2);
            // The portrait index is the species transmission portrait plus a shiftyness offset,
            // cast to byte. When player 0 has won, the flash flag lifts the portrait one row on
            // alternate frames (screenHeight - 13 instead of - 12). The bottom chair is drawn
            // after the portrait.
            SpeciesDrawUtil.DrawPortrait((byte)(SpeciesUtil.GetTransmissionPortrait(GameState.species) + SpacejackGameState.player0Shiftyness), ProgramState.midScreenX - 2, ProgramState.screenHeight + (SpacejackGameState.winner == 0 && ProgramState.flash ? -1 : 0) - 12);
            ImageDrawUtil.DrawImage(Resource.spacejackBottomChair, ProgramState.midScreenX - 5, ProgramState.screenHeight - 10);
        }
        void DrawPlayers()
        {
            // playerWalkTicks walks the three opponents to their seats. The left player rises by
            // half the tick count from screenHeight - 8. The top player moves right from x = -3,
            // and the right player descends from y = -10. At 10 ticks they sit at screenHeight -
            // 13, x = 7 and y = -5. A winning opponent bobs one row up with the flash flag, like
            // player 0.
            SpeciesDrawUtil.DrawPortrait((byte)(SpeciesUtil.GetTransmissionPortrait(SpacejackGameState.player1Species) + SpacejackGameState.player1Shiftyness), 3, ProgramState.screenHeight + (SpacejackGameState.winner == 1 && ProgramState.flash ? -1 : 0) - 8 - (int)(SpacejackGameState.playerWalkTicks / 2));
            SpeciesDrawUtil.DrawPortrait((byte)(SpeciesUtil.GetTransmissionPortrait(SpacejackGameState.player2Species) + SpacejackGameState.player2Shiftyness), SpacejackGameState.playerWalkTicks - 3, 3 + (SpacejackGameState.winner == 2 && ProgramState.flash ? -1 : 0));
            SpeciesDrawUtil.DrawPortrait((byte)(SpeciesUtil.GetTransmissionPortrait(SpacejackGameState.player3Species) + SpacejackGameState.player3Shiftyness), ProgramState.screenWidth - 9, (int)(SpacejackGameState.playerWalkTicks / 2) + (SpacejackGameState.winner == 3 && ProgramState.flash ? -1 : 0) - 10);
        
            // While haltTicks runs outside the reap phase, the seat whose turn it is shows 0 to 3
            // dots cycling with marqueeIndex. Seat 0 gets no dots.
            if(SpacejackGameState.haltTicks > 0 && SpacejackGameState.phase != Phase.REAP) //hide when reaping
            {
                string marquee = "";
                switch(ProgramState.marqueeIndex % 4)
                {
                    case 0: marquee = ""; break;
                    case 1: marquee = "."; break;
                    case 2: marquee = ".."; break;
                    case 3: marquee = "..."; break;
                }
                switch (SpacejackGameState.turn)
                {
                    case 0: break;
                    case 1: Graphics2D.DrawText(marquee, 4, ProgramState.midScreenY - 10); break;
                    case 2: Graphics2D.DrawText(marquee, ProgramState.midScreenX, 2); break;
                    case 3: Graphics2D.DrawText(marquee, ProgramState.screenWidth - 8, ProgramState.midScreenY - 10); break;
                }
            }
            // Last bets are shown only in the bet phase and only for seats whose last bet is
            // positive.
            if(SpacejackGameState.phase == Phase.BET)
            {
                if (SpacejackGameState.last0Bet > 0) Graphics2D.DrawCentreText(ProgramState.language.GetText("lastBet", SpacejackGameState.last0Bet), ProgramState.midScreenX, midTableY + 18);
                if (SpacejackGameState.last1Bet > 0) Graphics2D.DrawCentreText(ProgramState.language.GetText("lastBet", SpacejackGameState.last1Bet), 6, ProgramState.midScreenY - 11);
                if (SpacejackGameState.last2Bet > 0) Graphics2D.DrawCentreText(ProgramState.language.GetText("lastBet", SpacejackGameState.last2Bet), ProgramState.midScreenX, 1);
                if (SpacejackGameState.last3Bet > 0) Graphics2D.DrawCentreText(ProgramState.language.GetText("lastBet", SpacejackGameState.last3Bet), ProgramState.screenWidth - 8, ProgramState.midScreenY - 10);
            }
        }
        void DrawChits()
        {
            if (SpacejackGameState.phase != Phase.REAP)
            {
                // This relies on the Phase enum order: the bet chit appears from BET onward but is
                // hidden in REAP by the outer check.
                if (SpacejackGameState.phase >= Phase.BET)
                    DrawChit(SpacejackGameState.betX, SpacejackGameState.betY);
                // Draws one chit for each started 10 in the pot, up to 20, stepping two columns
                // left. A pot of 35 passes i = 0 to 3 and draws 4 chits. A pot of 0 draws none. At
                // the cap of 20, the leftmost chit sits at midTableX - 23.
                for (int i = 0; (i * 10 < SpacejackGameState.pot) && i < 20; i++)
                    DrawChit(midTableX + 15 - (i * 2), midTableY - 6);
            }
        }
        void DrawChit(int x, int y)
        {
            // The image is offset 2 left and 1 up so that (x, y) marks the cent sign at the chit's
            // centre.
            ImageDrawUtil.DrawImage(Resource.chit, x - 2, y - 1);
            Graphics2D.DrawCharacter(Colour.DARK_GREY, '¢', x, y);
        }
        void DrawDeck()
        {
            Graphics2D.DrawRoundedBox(7, midTableX - 5, midTableY + 1, midTableX + 5, midTableY + 3 + 1);

            if(SpacejackGameState.phase == Phase.SHUFFLE)
            {
                // Six-frame loop. In frames 0 and 1 the extra cards fan left and the label sits
                // upper-left. Frames 2 and 3 fan to both sides with the label below, and frames 4
                // and 5 fan right with the label to the right. The card at midTableX is always
                // drawn last in each frame.
                switch (SpacejackGameState.shuffleTicks % 6)
                {
                    case 0:
                        SpacejackDrawUtil.DrawingPlayingCardBack(midTableX, midTableY - 1, false, cardBackColour);
                        Graphics2D.DrawCentreText(ProgramState.language.GetText("shuffle"), midTableX - 8, midTableY - 5);
                        break;
                    case 1:
                        SpacejackDrawUtil.DrawingPlayingCardBack(midTableX - 1, midTableY - 1, false, cardBackColour);
                        SpacejackDrawUtil.DrawingPlayingCardBack(midTableX, midTableY - 1, false, cardBackColour);
                        Graphics2D.DrawCentreText(ProgramState.language.GetText("shuffle"), midTableX - 8, midTableY - 5);
                        break;
                    case 2:
                        SpacejackDrawUtil.DrawingPlayingCardBack(midTableX - 2, midTableY - 1, false, cardBackColour);
                        SpacejackDrawUtil.DrawingPlayingCardBack(midTableX, midTableY - 1, false, cardBackColour);
                        Graphics2D.DrawCentreText(ProgramState.language.GetText("shuffle"), midTableX, midTableY + 4);
                        break;
                    case 3:
                        SpacejackDrawUtil.DrawingPlayingCardBack(midTableX - 1, midTableY - 1, false, cardBackColour);
                        SpacejackDrawUtil.DrawingPlayingCardBack(midTableX + 1, midTableY - 1, false, cardBackColour);
                        SpacejackDrawUtil.DrawingPlayingCardBack(midTableX, midTableY - 1, false, cardBackColour);
                        Graphics2D.DrawCentreText(ProgramState.language.GetText("shuffle"), midTableX, midTableY + 4);
                        break;
                    case 4:
                        SpacejackDrawUtil.DrawingPlayingCardBack(midTableX + 2, midTableY - 1, false, cardBackColour);
                        SpacejackDrawUtil.DrawingPlayingCardBack(midTableX, midTableY - 1, false, cardBackColour);
                        Graphics2D.DrawCentreText(ProgramState.language.GetText("shuffle"), midTableX + 10, midTableY);
                        break;
                    case 5:
                        SpacejackDrawUtil.DrawingPlayingCardBack(midTableX + 1, midTableY - 1, false, cardBackColour);
                        SpacejackDrawUtil.DrawingPlayingCardBack(midTableX, midTableY - 1, false, cardBackColour);
                        Graphics2D.DrawCentreText(ProgramState.language.GetText("shuffle"), midTableX + 10, midTableY);
                        break;

                }
            } else
            {
                SpacejackDrawUtil.DrawingPlayingCardBack(midTableX, midTableY - 1, false, cardBackColour);
            }
      
        }
        void DrawCards()
        {
            // Null slots are skipped. A card shows its face when flagged shown or when the mode is
            // REVEAL; otherwise its back uses cardBackColour.
            foreach (Card crd in SpacejackGameState.allCards)
            {
                if (crd != null)
                {
                    if (crd.shown || SpacejackGameState.mode == SpacejackMode.REVEAL) SpacejackDrawUtil.DrawingPlayingCardFront(crd.face, crd.x, crd.y, crd.sideways);
                    else SpacejackDrawUtil.DrawingPlayingCardBack(crd.x, crd.y, crd.sideways, cardBackColour);
                }
            }
            // Fold labels sit beside each seat's cards: horizontal for bottom and top, vertical
            // for the sides. The over-21 note appears only for a seat that has also folded. Both
            // folds and overs need at least four entries.
            if(SpacejackGameState.folds[0])
            {
                Graphics2D.DrawCentreText(ProgramState.language.GetText("fold"), midTableX, midTableY + 13);
                if (SpacejackGameState.overs[0]) Graphics2D.DrawCentreText(ProgramState.language.GetText("over21"), midTableX, midTableY + 14);
            }
            if (SpacejackGameState.folds[1])
            {
                Graphics2D.DrawTextVertically(ProgramState.language.GetText("fold"), 17, midTableY);
                if (SpacejackGameState.overs[1]) Graphics2D.DrawTextVertically(ProgramState.language.GetText("over21"), 15, midTableY - 2);
            }
            if (SpacejackGameState.folds[2])
            {
                Graphics2D.DrawCentreText(ProgramState.language.GetText("fold"), midTableX, midTableY - 13);
                if (SpacejackGameState.overs[2]) Graphics2D.DrawCentreText(ProgramState.language.GetText("over21"), midTableX, midTableY - 14);
            }
            if (SpacejackGameState.folds[3])
            {
                Graphics2D.DrawTextVertically(ProgramState.language.GetText("fold"), ProgramState.screenWidth - 16, midTableY);
                if (SpacejackGameState.overs[3]) Graphics2D.DrawTextVertically(ProgramState.language.GetText("over21"), ProgramState.screenWidth - 18, midTableY - 2);
            }
        }
        void DrawUi()
        {
            ImageDrawUtil.DrawImage(Resource.spacejackTitle, ProgramState.midScreenX - 21, ProgramState.screenHeight - 7);
            // The help window replaces the whole overlay; returning here skips every button,
            // marker and menu below.
            if(SpacejackGameState.showHelp)
            {
                DrawHelp();
                SdarsDrawUtil.DrawMenu(Sdars.SPACEJACK_HELP_MENU, ProgramState.screenWidth - 1, ProgramState.screenHeight, false, true, false);
                return;
            }
       
            // This relies on the Phase enum order: the pot button appears only after PLAY and only
            // for a positive pot.
            if (SpacejackGameState.phase > Phase.PLAY && SpacejackGameState.pot > 0) UiDrawUtil.DrawButton(ProgramState.language.GetText("pot", SpacejackGameState.pot), ProgramState.actionInterfaceColour, midTableX + 8, midTableY - 4);
            switch (SpacejackGameState.phase)
            {
                case Phase.PLAY:
                    // Shown only while this entry of Sdars.availableActions is set; the draw
                    // button below is gated by entry 124 in the same way.
                    if (Sdars.availableActions[15])
                    {
                        string openBid = ProgramState.language.GetText("openBid", 10);
                        // The bid text is built with 10, and the button is centred on the table by
                        // moving it left half its length plus 2.
                        UiDrawUtil.DrawButton(openBid, ProgramState.actionInterfaceColour, midTableX - openBid.Length / 2 - 2, ProgramState.midScreenY, 0, 'p');
                    }
                    SdarsDrawUtil.DrawMenu(Sdars.SPACEJACK_START_MENU, 0, ProgramState.screenHeight, false, false, false);
                    break;
                case Phase.DRAW:
                    if (SpacejackGameState.turn == 0)
                    {
                        if (Sdars.availableActions[124])
                        {
                            string drawText = ProgramState.language.GetText("drawCard");
                            // The draw button ends 2 columns left of the table centre and the
                            // end-turn button starts 1 column right of it, so they flank the
                            // centre. The bet buttons below use the same layout.
                            UiDrawUtil.DrawButton(drawText, ProgramState.actionInterfaceColour, midTableX - drawText.Length - 2, ProgramState.midScreenY, 0, 'd');

                        }
                        UiDrawUtil.DrawButton(ProgramState.language.GetText("endGo"), ProgramState.actionInterfaceColour, midTableX + 1, ProgramState.midScreenY, 0, 'e');
                    }
                    SdarsDrawUtil.DrawMenu(Sdars.SPACEJACK_DRAW_MENU, 0, ProgramState.screenHeight, false, false, false);
                    break;
                case Phase.BET:
                    if (SpacejackGameState.turn == 0)
                    {
                        string change = ProgramState.language.GetText("betChits", SpacejackGameState.bet);
                        UiDrawUtil.DrawButton(change, ProgramState.actionInterfaceColour, midTableX - change.Length - 2, ProgramState.midScreenY, 0, 'b');
                        UiDrawUtil.DrawButton(ProgramState.language.GetText("changeBet"), ProgramState.actionInterfaceColour, midTableX + 1, ProgramState.midScreenY, 0, '│');
                    }
                    SdarsDrawUtil.DrawMenu(Sdars.SPACEJACK_BET_MENU, 0, ProgramState.screenHeight, false, false, false);
                    break;
                case Phase.REAP:
                    string message;
                    switch(SpacejackGameState.winner)
                    {
                        case 1: message = ProgramState.language.GetText("leftWin", ProgramState.language.GetText(SpeciesUtil.GetName(SpacejackGameState.player1Species)), SpacejackGameState.winPot); break;
                        case 2: message = ProgramState.language.GetText("topWin", ProgramState.language.GetText(SpeciesUtil.GetName(SpacejackGameState.player2Species)), SpacejackGameState.winPot); break;
                        case 3: message = ProgramState.language.GetText("rightWin", ProgramState.language.GetText(SpeciesUtil.GetName(SpacejackGameState.player3Species)), SpacejackGameState.winPot); break;
                        // Winner 0 and any value outside 1 to 3 fall here, so some message is
                        // always shown.
                        default: message = ProgramState.language.GetText("youWin", SpacejackGameState.winPot); break;
                    }
                    // The result message is centred on the table by moving it left half its
                    // length.
                    UiDrawUtil.DrawButton(message, ProgramState.actionInterfaceColour, midTableX - message.Length / 2, ProgramState.midScreenY, 0);
                    Graphics2D.DrawCentreText(ProgramState.language.GetText("anyKey"), midTableX, midTableY + 19);
                    break;
            }

            // During draw and bet turns, a colour-4 arrow blinks with the flash flag toward the
            // seat whose turn it is. The user also gets a blinking prompt.
            if(SpacejackGameState.phase == Phase.DRAW || SpacejackGameState.phase == Phase.BET)
            {
                if(ProgramState.flash)
                {
                    switch(SpacejackGameState.turn)
                    {
                        case 0:
                            Graphics2D.DrawCharacter(4, '▼', midTableX, midTableY + 17);
                            Graphics2D.DrawColouredCentreText(ProgramState.language.GetText("yourGo"), 4, midTableX, midTableY + 19);
                            break;
                        case 1: Graphics2D.DrawCharacter(4, '◄', 11, midTableY - 2); break;
                        case 2:
                            Graphics2D.DrawCharacter(4, '▲', midTableX, midTableY - 17);
                            break;
                        case 3: Graphics2D.DrawCharacter(4, '►', ProgramState.screenWidth - 12, midTableY - 2); break;

                    }
                }
            }

            // The round marker (colour 6) is always drawn and sits one cell away from the turn
            // arrow's position at each seat, so both stay visible when they point at the same
            // seat.
            switch (SpacejackGameState.round)
            {
                case 0:
                    Graphics2D.DrawCharacter(6, '▼', midTableX + 1, midTableY + 17);
                    Graphics2D.DrawColouredCentreText(ProgramState.language.GetText("yourRound"), 6, midTableX, midTableY + 20);
                    break;
                case 1: Graphics2D.DrawCharacter(6, '◄', 11, midTableY - 1); break;
                case 2:
                    Graphics2D.DrawCharacter(6, '▲', midTableX - 1, midTableY - 17);
                    break;
                case 3: Graphics2D.DrawCharacter(6, '►', ProgramState.screenWidth - 12, midTableY - 3); break;
            }

            UiDrawUtil.DrawButton(ProgramState.language.GetText("yourChits", GameState.chits), ProgramState.actionInterfaceColour, midTableX + 20, midTableY + 18);
            // Stays null for phases with no label, such as PLAY and SHUFFLE, in which case no
            // phase button is drawn.
            string phrase = null;
            switch(SpacejackGameState.phase)
            {
                case Phase.DEAL: phrase = "phaseDeal"; break;
                case Phase.DRAW: phrase = "phaseDraw"; break;
                case Phase.BET: phrase = "phaseBet"; break;
                case Phase.REAP: phrase = "phaseReap"; break;
            }
            if(phrase != null) UiDrawUtil.DrawButton(ProgramState.language.GetText(phrase), ProgramState.actionInterfaceColour, midTableX - 22 - phrase.Length, midTableY + 18);
            SdarsDrawUtil.DrawMenu(Sdars.SPACEJACK_GENERAL_MENU, ProgramState.screenWidth - 1, ProgramState.screenHeight, false, true, false);
        }

        void DrawHelp()
        {
            // The help window is inset 10 cells from every screen edge.
            UiDrawUtil.DrawWindow(ProgramState.language.GetText("spacejackHelp"), ProgramState.actionInterfaceColour, 10, 10, ProgramState.screenWidth - 10, ProgramState.screenHeight - 10);
            // The body text is drawn only once windowScale exceeds 0.9; below that only the window
            // frame appears.
            if (GameState.windowScale > 0.9f) Graphics2D.DrawMultilineText(ProgramState.language.GetText("spacejackHelpText"), 12, 14);

        }
    }
}
