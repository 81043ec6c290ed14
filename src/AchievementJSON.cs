/// <summary>
/// Embedded definition of the achievements, read by AchievementsModel.InitializeAchievements.
/// The entries follow the order of AchievementsModel.AchievementType and their names equal its
/// members; the first entry has the largest number of steps. Descriptions are format strings:
/// {0} is the goal in the completed and not completed texts, and {0}/{1} are the count and the
/// goal in the in progress text.
/// </summary>
public class AchievementJSON
{
    /// <summary>
    /// A verbatim string, so each doubled quote is a single quote in the JSON. It holds twelve
    /// entries: the six one-run achievements, then the six total ones with the same subjects in the
    /// same order. Each entry has three steps whose goals rise. Goal, Reward and IsOneRun are all
    /// quoted, so the reader receives them as strings and must convert them. Rewards are 50, 100
    /// and 200 for one-run steps and 100, 250 and 500 for total steps. With a count of 37 and a
    /// goal of 50, the OneRunCollectCoins progress text reads 37/50 coins collected in one run.
    /// </summary>
    const string json = @"{
""Achievements"":[
{""name"":""OneRunJumpOnRabbit"",""notCompletedDescription"":""jump on {0} fit rabbits in one run"",""completedDescription"":""Jumped on {0} fit rabbits in one run"",""InProgressDescription"":""{0}/{1} fit rabbits jumped on in one run"",""IsOneRun"":""true"",
""Steps"":[{""StepName"":""Rabbit Hopper I"",""Goal"":""3"",""Reward"":""50""},{""StepName"":""Rabbit Hopper II"",""Goal"":""6"",""Reward"":""100""},{""StepName"":""Rabbit Hopper III"",""Goal"":""10"",""Reward"":""200""}]},
{""name"":""OneRunJumpOnTurtle"",""notCompletedDescription"":""jump on {0} turtles in one run"",""completedDescription"":""Jumped on {0} turtles in one run"",""InProgressDescription"":""{0}/{1} turtles jumped on in one run"",""IsOneRun"":""true"",
""Steps"":[{""StepName"":""Shell Stomper I"",""Goal"":""3"",""Reward"":""50""},{""StepName"":""Shell Stomper II"",""Goal"":""6"",""Reward"":""100""},{""StepName"":""Shell Stomper III"",""Goal"":""10"",""Reward"":""200""}]},
{""name"":""OneRunJumpOnSpider"",""notCompletedDescription"":""jump on {0} spiders in one run"",""completedDescription"":""Jumped on {0} spiders in one run"",""InProgressDescription"":""{0}/{1} spiders jumped on in one run"",""IsOneRun"":""true"",
""Steps"":[{""StepName"":""Spider Squasher I"",""Goal"":""2"",""Reward"":""50""},{""StepName"":""Spider Squasher II"",""Goal"":""4"",""Reward"":""100""},{""StepName"":""Spider Squasher III"",""Goal"":""8"",""Reward"":""200""}]},
{""name"":""OneRunJumpOnPrairie"",""notCompletedDescription"":""jump on {0} prairie dogs in one run"",""completedDescription"":""Jumped on {0} prairie dogs in one run"",""InProgressDescription"":""{0}/{1} prairie dogs jumped on in one run"",""IsOneRun"":""true"",
""Steps"":[{""StepName"":""Dog Bouncer I"",""Goal"":""2"",""Reward"":""50""},{""StepName"":""Dog Bouncer II"",""Goal"":""4"",""Reward"":""100""},{""StepName"":""Dog Bouncer III"",""Goal"":""8"",""Reward"":""200""}]},
{""name"":""OneRunCollectCoins"",""notCompletedDescription"":""collect {0} coins in one run"",""completedDescription"":""Collected {0} coins in one run"",""InProgressDescription"":""{0}/{1} coins collected in one run"",""IsOneRun"":""true"",
""Steps"":[{""StepName"":""Coin Grabber I"",""Goal"":""50"",""Reward"":""50""},{""StepName"":""Coin Grabber II"",""Goal"":""100"",""Reward"":""100""},{""StepName"":""Coin Grabber III"",""Goal"":""200"",""Reward"":""200""}]},
{""name"":""OneRunDistance"",""notCompletedDescription"":""ride {0} m in one run"",""completedDescription"":""Rode {0} m in one run"",""InProgressDescription"":""{0}/{1} m ridden in one run"",""IsOneRun"":""true"",
""Steps"":[{""StepName"":""Wok Rider I"",""Goal"":""500"",""Reward"":""50""},{""StepName"":""Wok Rider II"",""Goal"":""1000"",""Reward"":""100""},{""StepName"":""Wok Rider III"",""Goal"":""2000"",""Reward"":""200""}]},
{""name"":""TotalJumpOnRabbit"",""notCompletedDescription"":""jump on {0} fit rabbits"",""completedDescription"":""Jumped on {0} fit rabbits"",""InProgressDescription"":""{0}/{1} fit rabbits jumped on"",""IsOneRun"":""false"",
""Steps"":[{""StepName"":""Rabbit Crusher I"",""Goal"":""25"",""Reward"":""100""},{""StepName"":""Rabbit Crusher II"",""Goal"":""100"",""Reward"":""250""},{""StepName"":""Rabbit Crusher III"",""Goal"":""250"",""Reward"":""500""}]},
{""name"":""TotalJumpOnTurtle"",""notCompletedDescription"":""jump on {0} turtles"",""completedDescription"":""Jumped on {0} turtles"",""InProgressDescription"":""{0}/{1} turtles jumped on"",""IsOneRun"":""false"",
""Steps"":[{""StepName"":""Turtle Crusher I"",""Goal"":""25"",""Reward"":""100""},{""StepName"":""Turtle Crusher II"",""Goal"":""100"",""Reward"":""250""},{""StepName"":""Turtle Crusher III"",""Goal"":""250"",""Reward"":""500""}]},
{""name"":""TotalJumpOnSpider"",""notCompletedDescription"":""jump on {0} spiders"",""completedDescription"":""Jumped on {0} spiders"",""InProgressDescription"":""{0}/{1} spiders jumped on"",""IsOneRun"":""false"",
""Steps"":[{""StepName"":""Spider Crusher I"",""Goal"":""20"",""Reward"":""100""},{""StepName"":""Spider Crusher II"",""Goal"":""75"",""Reward"":""250""},{""StepName"":""Spider Crusher III"",""Goal"":""200"",""Reward"":""500""}]},
{""name"":""TotalJumpOnPrairie"",""notCompletedDescription"":""jump on {0} prairie dogs"",""completedDescription"":""Jumped on {0} prairie dogs"",""InProgressDescription"":""{0}/{1} prairie dogs jumped on"",""IsOneRun"":""false"",
""Steps"":[{""StepName"":""Dog Crusher I"",""Goal"":""20"",""Reward"":""100""},{""StepName"":""Dog Crusher II"",""Goal"":""75"",""Reward"":""250""},{""StepName"":""Dog Crusher III"",""Goal"":""200"",""Reward"":""500""}]},
{""name"":""TotalCollectCoins"",""notCompletedDescription"":""collect {0} coins"",""completedDescription"":""Collected {0} coins"",""InProgressDescription"":""{0}/{1} coins collected"",""IsOneRun"":""false"",
""Steps"":[{""StepName"":""Coin Hoarder I"",""Goal"":""500"",""Reward"":""100""},{""StepName"":""Coin Hoarder II"",""Goal"":""2500"",""Reward"":""250""},{""StepName"":""Coin Hoarder III"",""Goal"":""10000"",""Reward"":""500""}]},
{""name"":""TotalDistance"",""notCompletedDescription"":""ride {0} m"",""completedDescription"":""Rode {0} m"",""InProgressDescription"":""{0}/{1} m ridden"",""IsOneRun"":""false"",
""Steps"":[{""StepName"":""Road Warrior I"",""Goal"":""5000"",""Reward"":""100""},{""StepName"":""Road Warrior II"",""Goal"":""25000"",""Reward"":""250""},{""StepName"":""Road Warrior III"",""Goal"":""100000"",""Reward"":""500""}]}
]
}";

    /// <summary>
    /// Returns the constant, so every instance and every call give the same text, and the class
    /// keeps no other state. Data changes are made in the string above. Each entry keeps the
    /// position and name of its AchievementType member, as the class comment requires. Within an
    /// entry the steps stay in rising goal order, as in TotalDistance, whose goals climb from 5000
    /// to 25000 to 100000 m.
    /// </summary>
    public string GetJSON()
    {
        // The text is handed out as is, and nothing here parses or checks it, so a JSON mistake
        // such as a dropped comma goes unnoticed until the text is parsed. The format placeholders
        // also pass through untouched. In the completed text of Spider Squasher II, {0} becomes
        // its goal of 4, giving Jumped on 4 spiders in one run.
        return json;
    }
}
