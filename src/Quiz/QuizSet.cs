namespace TeltaNix.Quiz
{
    /// <summary>
    /// The quiz items of a category, one per stage.
    /// </summary>
    [System.Serializable]
    public class QuizSet
    {
        public QuizItem[] items;
    }

    /// <summary>
    /// A question, its choices and the index of the right one.
    /// </summary>
    [System.Serializable]
    public class QuizItem
    {
        public string question;
        public string[] choices;
        public int answer;
    }
}
