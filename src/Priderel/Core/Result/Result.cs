namespace Priderel.Core.Result
{
    /// <summary>
    /// Whether an attempt worked, and why not when it did not.
    /// </summary>
    public class Result
    {
        private Result(bool isSuccess, string message)
        {
            IsSuccess = isSuccess;
            Message = message;
        }

        public bool IsSuccess { get; }
        public string Message { get; }

        public static Result Success()
        {
            return new Result(true, null);
        }

        public static Result Failure(string message)
        {
            return new Result(false, message);
        }
    }
}
