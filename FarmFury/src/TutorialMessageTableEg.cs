/*
 * Static table of the English tutorial text, one string per message. It holds 19 entries, running
 * from the welcome to the closing farewell.
 */
namespace FarmFury
{
    /// <summary>
    /// 
    /// チュートリアルメッセージ
    /// 
    /// </summary>
    internal static class TutorialMessageTableEg
    {
        /// <summary>
        /// The index is the only key, so inserting or removing an entry shifts every later message.
        /// Entries embed \n for a line break and \n\n for a blank line between paragraphs. Several
        /// entries name the left-side buttons by position: 2nd builds a farm, 3rd upgrades one, and
        /// 4th uses the owner's skill. The wording has to stay in step with that button order.
        /// </summary>
        public static string[] Messages = new string[]{

"Welcome to next-gen farming! \n\nIn this tutorial, we will introduce you to the basics of FarmFury!",
"The objective of this game is to PHYSICALLY destroy your opponent's farm by using animals.",
"This is the cursor you well be controlling to play, \nWell, actually, it's a Hoover that you well be controlling lolz",
"Ok. so let's try building a farm. Select the 2nd button on left side of the screen with A button",
"Once you select a button, it is attached to the cursor. Now, try placing this button any ware you like within your farm \n(the green area on left side of the screen).",
"Now you have a Mouse Farm! \n\nWhen building a farm, you have to pay certain amount of money. \nSo beware of amount of money you have",
"Let's try building a Cow Farm next! \n\nOh, by the way, you can move faster by holding down the Right Trigger",
"Oop, at this rate I'm gonna be beaten to death so it's my turn to build a farm",
"it's time to see some blood and gore! \n\nAnimals well move automatically so we well just set back, relax and enjoy the show for now",
"When animals die, it splashes it's gores on the field. By collecting gores with your Hoover, they get turned into CA$H!",
"So let's try collecting gores. Your Hoover well suck them in when you get close. \n\nYou can change the direction of Hoover with Right Thumb stick",
"So now that we have more cash, let's try upgrading a farm. \nBy selecting the 3rd button, and than placing it on top of an existing farm, it well upgrade it.",
"Let's give it a go. Select the upgrade button and use it on your mouse farm",
"U c now the colour has changed. Also, it's bigger and fatter. \nFarms can be upgraded up to 4 times. So do your best to produce [The Golden Cow] lol. ",
"Cow and mouse has different pros and cons. \nMouse is cheap, faster, and it tastes crap! Whereas cows are expensive, slow but tastes awesome! ",
"By considering these pros and cons, be flexible on which farm to build",
"One last thing, every farm owner has unique skills which can be used with the bottom \n(4th) button.",
"e.g. I can blow shit up",
"lolz \nOk, so this is it for this tutorial. Yes, there are something left unexplained but ...learn them by playing please. ...pretty please?",
};
    }

}
