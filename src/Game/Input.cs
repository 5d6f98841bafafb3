/*
 * Turns console key presses into per-tick flags. Listen starts a background thread that reads
 * every key without echo into a concurrent queue. Once per tick, Reset clears all flags, then
 * drains the queue through Press, so a flag is true only for keys read since the previous Reset.
 * Press sets one flag per key, sends Ctrl with W, A, S, D or an arrow to the Ctrl direction flags,
 * and, while ProgramState.typing is set, edits ProgramState.typedString. Without Listen, the queue
 * stays empty and Reset only clears.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Game
{
    /// <summary>
    /// The keys pressed since the last tick: each field stays set until the next Reset.
    /// </summary>
    class Input
    {
        /// <summary>
        /// One flag per key, set by Press and cleared by the next Reset; several presses of one key
        /// within a tick still leave a single true.
        /// </summary>
        public bool aKey, bKey, cKey, dKey, eKey, fKey, gKey, hKey, iKey, jKey, kKey, lKey, mKey;
        public bool nKey, oKey, pKey, qKey, rKey, sKey, tKey, uKey, vKey, wKey, xKey, yKey, zKey;
        public bool oneKey, twoKey, threeKey, fourKey, fiveKey, sixKey, sevenKey, eightKey, nineKey;
        public bool upKey, downKey, leftKey, rightKey;
        public bool ctrlUpKey, ctrlDownKey, ctrlLeftKey, ctrlRightKey;
        /// <summary>
        /// Set by any key read with Control held, even one with no flag of its own, so a caller can
        /// detect Control alone.
        /// </summary>
        public bool ctrl;
        public bool spaceKey, enterKey, escapeKey, backSpaceKey, gravKey, plusKey, minusKey, homeKey, numPad5Key;
        public bool f1Key, f2Key, f3Key, f4Key, f6Key, f7Key, f8Key, f10Key, f11Key;

        // Keys read from the terminal, waiting for the next tick
        readonly ConcurrentQueue<ConsoleKeyInfo> pressedKeys = new ConcurrentQueue<ConsoleKeyInfo>();

        /// <summary>
        /// Starts reading the terminal's keys in the background, so that neither loop waits for a key.
        /// </summary>
        public void Listen()
        {
            // Without this, Ctrl+C would end the process rather than arrive through ReadKey as an
            // ordinary key.
            Console.TreatControlCAsInput = true;
            // The reader blocks in ReadKey forever; the concurrent queue hands its keys to Reset
            // on the game's thread without a lock.
            Thread reader = new Thread(() => {
                while (true)
                {
                    // Passing true intercepts the key, so its character is not echoed over the
                    // drawn screen.
                    pressedKeys.Enqueue(Console.ReadKey(true));
                }
            });
            // A background thread does not keep the process alive, so the endless loop never stops
            // the program from exiting.
            reader.IsBackground = true;
            reader.Start();
        }

        /// <summary>
        /// The ctrl flag is left out, so Control held with no flagged key does not count as a key.
        /// </summary>
        public bool GetAnyKey()
        {
            return aKey || bKey || cKey || dKey || eKey || fKey || gKey || hKey || iKey || jKey || kKey || lKey || mKey
                || nKey || oKey || pKey || qKey || rKey || sKey || tKey || uKey || vKey || wKey || xKey || yKey || zKey
                || oneKey || twoKey || threeKey || fourKey || fiveKey || sixKey || sevenKey || eightKey || nineKey
                || upKey || downKey || leftKey || rightKey
                || ctrlUpKey || ctrlDownKey || ctrlLeftKey || ctrlRightKey
                || spaceKey || enterKey || escapeKey || backSpaceKey || gravKey || plusKey || minusKey || homeKey || numPad5Key
                || f1Key || f2Key || f3Key || f4Key || f6Key || f7Key || f8Key || f10Key || f11Key;
        }

        /// <summary>
        /// Clears every key, then sets the keys pressed since the last call for the next tick.
        /// </summary>
        public void Reset()
        {
            // Flags are cleared before the queue is drained, so a key from the previous tick reads
            // false unless it was pressed again.
            aKey = bKey = cKey = dKey = eKey = fKey = gKey = hKey = iKey = jKey = kKey = lKey = mKey = false;
            nKey = oKey = pKey = qKey = rKey = sKey = tKey = uKey = vKey = wKey = xKey = yKey = zKey = false;
            oneKey = twoKey = threeKey = fourKey = fiveKey = sixKey = sevenKey = eightKey = nineKey = false;
            upKey = downKey = leftKey = rightKey = false;
            ctrlUpKey = ctrlDownKey = ctrlLeftKey = ctrlRightKey = false;
            ctrl = false;
            spaceKey = enterKey = escapeKey = backSpaceKey = gravKey = plusKey = minusKey = homeKey = numPad5Key = false;
            f1Key = f2Key = f3Key = f4Key = f6Key = f7Key = f8Key = f10Key = f11Key = false;

            ConsoleKeyInfo keyInfo;
            // Keys the reader adds while this loop runs are taken as well; the queue keeps them in
            // the order they were read.
            while (pressedKeys.TryDequeue(out keyInfo))
            {
                Press(keyInfo);
            }
        }

        /// <summary>
        /// Sets the field of a pressed key and, while typing, edits the typed string.
        /// </summary>
        public void Press(ConsoleKeyInfo keyInfo)
        {
            // Modifiers is a set of flags, so this is true even when Shift or Alt is held as well.
            bool control = (keyInfo.Modifiers & ConsoleModifiers.Control) != 0;
            if (control)
            {
                ctrl = true;
            }

            switch (keyInfo.Key)
            {
                // Ctrl with W, A, S or D acts like Ctrl with the matching arrow: Ctrl+A sets
                // ctrlLeftKey and leaves aKey false.
                case ConsoleKey.A: if (control) ctrlLeftKey = true; else aKey = true; break;
                case ConsoleKey.B: bKey = true; break;
                case ConsoleKey.C: cKey = true; break;
                case ConsoleKey.D: if (control) ctrlRightKey = true; else dKey = true; break;
                case ConsoleKey.E: eKey = true; break;
                case ConsoleKey.F: fKey = true; break;
                case ConsoleKey.G: gKey = true; break;
                case ConsoleKey.H: hKey = true; break;
                case ConsoleKey.I: iKey = true; break;
                case ConsoleKey.J: jKey = true; break;
                case ConsoleKey.K: kKey = true; break;
                case ConsoleKey.L: lKey = true; break;
                case ConsoleKey.M: mKey = true; break;
                case ConsoleKey.N: nKey = true; break;
                case ConsoleKey.O: oKey = true; break;
                case ConsoleKey.P: pKey = true; break;
                case ConsoleKey.Q: qKey = true; break;
                case ConsoleKey.R: rKey = true; break;
                case ConsoleKey.S: if (control) ctrlDownKey = true; else sKey = true; break;
                case ConsoleKey.T: tKey = true; break;
                case ConsoleKey.U: uKey = true; break;
                case ConsoleKey.V: vKey = true; break;
                case ConsoleKey.W: if (control) ctrlUpKey = true; else wKey = true; break;
                case ConsoleKey.X: xKey = true; break;
                case ConsoleKey.Y: yKey = true; break;
                case ConsoleKey.Z: zKey = true; break;
                // Arrows split the same way, so Ctrl+Up and Ctrl+W both set only ctrlUpKey.
                case ConsoleKey.UpArrow:
                    if (control) ctrlUpKey = true; else upKey = true;
                    break;
                case ConsoleKey.DownArrow:
                    if (control) ctrlDownKey = true; else downKey = true;
                    break;
                case ConsoleKey.LeftArrow:
                    if (control) ctrlLeftKey = true; else leftKey = true;
                    break;
                case ConsoleKey.RightArrow:
                    if (control) ctrlRightKey = true; else rightKey = true;
                    break;
                case ConsoleKey.Spacebar: spaceKey = true; break;
                case ConsoleKey.Enter: enterKey = true; break;
                case ConsoleKey.Escape: escapeKey = true; break;
                case ConsoleKey.Backspace: backSpaceKey = true; break;
                case ConsoleKey.Home: homeKey = true; break;
                // The middle key of the number pad: Clear without Num Lock
                case ConsoleKey.Clear:
                case ConsoleKey.NumPad5: numPad5Key = true; break;
                // F5, F9 and F12 have no case, so those keys set no flag here.
                case ConsoleKey.F1: f1Key = true; break;
                case ConsoleKey.F2: f2Key = true; break;
                case ConsoleKey.F3: f3Key = true; break;
                case ConsoleKey.F4: f4Key = true; break;
                case ConsoleKey.F6: f6Key = true; break;
                case ConsoleKey.F7: f7Key = true; break;
                case ConsoleKey.F8: f8Key = true; break;
                case ConsoleKey.F10: f10Key = true; break;
                case ConsoleKey.F11: f11Key = true; break;
            }

            // Number and symbol keys by the character typed, whichever keyboard layout or number pad gives it
            switch (keyInfo.KeyChar)
            {
                // This switch runs for every key after the one above, so one press can set two
                // flags: the number pad's 5 with Num Lock sets both numPad5Key and fiveKey.
                case '1': oneKey = true; break;
                case '2': twoKey = true; break;
                case '3': threeKey = true; break;
                case '4': fourKey = true; break;
                case '5': fiveKey = true; break;
                case '6': sixKey = true; break;
                case '7': sevenKey = true; break;
                case '8': eightKey = true; break;
                case '9': nineKey = true; break;
                // Either character of the plus and equals key counts, so plus works with or
                // without Shift.
                case '+':
                case '=': plusKey = true; break;
                // Likewise minus works with or without Shift.
                case '-':
                case '_': minusKey = true; break;
                // Ctrl+minus types the unit separator
                case '\u001f': minusKey = true; break;
                case '`': gravKey = true; break;
            }

            // Terminals send Ctrl+minus as the unit separator too, which .NET reads there as Ctrl+7
            if (keyInfo.Key == ConsoleKey.D7 && control && keyInfo.KeyChar == '\0')
            {
                minusKey = true;
            }

            // Text is edited here in read order, so keys typed faster than the tick rate are
            // neither lost nor reordered.
            if (ProgramState.typing)
            {
                if (keyInfo.Key == ConsoleKey.Backspace)
                {
                    // Without this check, the range ^1 on an empty string would throw instead of
                    // leaving it empty.
                    if (ProgramState.typedString.Length > 0)
                    {
                        ProgramState.typedString = ProgramState.typedString[..^1];
                    }
                }
                // The grave key opens and closes the captain's log rather than typing
                else if (!char.IsControl(keyInfo.KeyChar) && keyInfo.KeyChar != '`')
                {
                    // KeyChar already carries Shift and the keyboard layout, so Shift+a appends
                    // 'A'; Enter and Escape give control characters and are not appended.
                    ProgramState.typedString += keyInfo.KeyChar;
                }
            }
        }
    }
}
