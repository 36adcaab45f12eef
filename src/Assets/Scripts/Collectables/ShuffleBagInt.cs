// A bag of ints: Next() draws every value once in random order before the bag refills.
public class ShuffleBagInt : ShuffleBag<int> { }
